/*
 * Holds the last-awakened instance as the coroutine host that Job runs on. It also relays job
 * lifecycle calls to static events, so listeners can watch every job without holding a reference
 * to one.
 */
using UnityEngine;
using System;

public class JobManager : MonoBehaviour {

    static JobManager _instance;

    void Awake() {
		// Each Awake overwrites the instance, so with two in a scene the one awakened last is
		// used.
		_instance = this;
	}

	/// <summary>
	/// Empty default delegates let the relay methods invoke these events without null checks.
	/// </summary>
	public static event Action<Job> onJobStarted 	 = delegate{};
	public static event Action<Job> onJobPaused 	 = delegate{};
	public static event Action<Job> onJobResumed 	 = delegate{};
	public static event Action<Job> onJobKilled 	 = delegate{};
	public static event Action<Job> onJobCompleted	 = delegate{};

    public static JobManager instance { get { return _instance; } }

    public void JobStarted(Job job) {
        onJobStarted(job);
    }

    public void JobPaused(Job job) {
        onJobPaused(job);
    }

    public void JobResumed(Job job) {
        onJobResumed(job);
    }

    public void JobKilled(Job job) {
        onJobKilled(job);
    }

    public void JobCompleted(Job job) {
        onJobCompleted(job);
    }
}

/*
 * Wraps an IEnumerator so it can be started, paused, resumed and killed from outside, and runs it
 * on JobManager's coroutine host. doWork advances the wrapped enumerator one step per resume and
 * yields whatever it yields, so waits inside it still hold. The loop stops when the enumerator
 * ends or _isRunning is cleared. Each state change raises the job's own onEvent and then the
 * matching JobManager static event, so JobManager.instance must exist before any of these calls.
 */
using System;
using System.Collections;

public class Job {

	public enum Event { Started, Paused, Resumed, Killed, Completed }

    /// <summary>
    /// The empty delegate default lets onEvent be invoked without a null check.
    /// </summary>
    public event Action<Job.Event> onEvent = delegate{};

    #region static

    public static Job create(IEnumerator coroutine, object context = null) {
		return new Job(coroutine, context);
	}

    #endregion

    bool _isRunning;
    bool _isPaused;
    object _context;
    IEnumerator _coroutine;

    public Job(IEnumerator coroutine) : this(coroutine, null){}
    
    public Job(IEnumerator coroutine, object context) {
		_coroutine	= coroutine;
		_context	= context;
	}
	
	public bool isRunning {
        get { return _isRunning; }
	}

    public bool isPaused {
        get { return _isPaused; }
    }

    public object context {
		get { return _context; }
	}

	public void start() {
		_isRunning	= true;
		_isPaused	= false;

		started();
		
		JobManager.instance.StartCoroutine( doWork() );
	}

    public IEnumerator startAsCoroutine(){
		_isRunning	= true;
		_isPaused	= false;

		started();

		// Yielding the started coroutine makes the caller's coroutine wait until doWork finishes.
		yield return JobManager.instance.StartCoroutine( doWork() );
	}

    public void pause() {
		// pause and resume do not check isRunning, so they raise events even on a stopped job.
		_isPaused = true;
		paused ();
	}

    public void resume() {
		_isPaused = false;
		resumed ();
	}

    public void kill() {

		_isRunning	= false;
		_isPaused	= false;

		killed();
	}

    public void kill(float delay) {
        // The wait runs on JobManager's coroutine host, so kill, its events and the JobManager
        // calls stay on Unity's main thread.
        JobManager.instance.StartCoroutine( killAfter(delay) );
    }

    IEnumerator killAfter(float delay) {
        yield return new UnityEngine.WaitForSeconds(delay);
        kill();
    }

    IEnumerator doWork() {
        // This first yield keeps the wrapped enumerator's first step from running inside the start
        // call.
        yield return null;

        // A kill takes effect at the next check of this loop, so a step already waiting finishes
        // its wait first. A killed job never raises Completed.
        while (_isRunning) {
            // A paused job yields once per frame without advancing the enumerator.
            if (_isPaused) {
                yield return null;
            }
            else {
                if (_coroutine.MoveNext()) {
                    yield return _coroutine.Current;
                }
                else {
                    // Clearing _isRunning ends the loop once Completed has been raised.
                    _isRunning = false;
                    completed();
                }
            }
        }
    }

    void started() {
        onEvent(Event.Started);
        JobManager.instance.JobStarted(this);
    }

    void paused() {
        onEvent(Event.Paused);
        JobManager.instance.JobPaused(this);
    }

    void resumed() {
        onEvent(Event.Resumed);
        JobManager.instance.JobResumed(this);
    }

    void killed() {
        onEvent(Event.Killed);
        JobManager.instance.JobKilled(this);
    }

    void completed() {
        onEvent(Event.Completed);
        JobManager.instance.JobCompleted(this);
    }
}

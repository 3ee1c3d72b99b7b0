/*
 * Tests, run by xUnit, of the broadcast queue, a behaviour's listener helper, the config reader,
 * the integrity check and stepped jobs. Each test builds objects inside Engine.BuildScene with the
 * inherited Add, then steps the game with Engine.Frame or Engine.Run and asserts what ran.
 * Listener writes "name:broadcast" into a list shared between listeners, so one list shows both
 * who heard a message and in what order. The job test adds a handler to the static
 * JobManager.onJobCompleted and removes it in finally, so later tests do not keep it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests : World
{
    class Heard : EmptyBroadcast
    {
    }

    class Other : EmptyBroadcast
    {
    }

    class Listener : IBroadcastListener
    {
        public List<string> m_Heard;
        public string m_Name;
        public bool m_Consume;
        public BroadcastManager m_DetachFrom;
        public int m_SleepMs;

        /// <summary>
        /// The entry is added before the sleep and the detach, so a listener that detaches itself
        /// still shows up for the message that made it detach; the returned m_Consume is what the
        /// first test treats as stopping delivery to the listeners after this one.
        /// </summary>
        public bool Listen(IBroadcast broadcast)
        {
            m_Heard.Add(m_Name + ":" + broadcast.name);
            System.Threading.Thread.Sleep(m_SleepMs);
            if (m_DetachFrom != null)
            {
                m_DetachFrom.DetachListener(this, broadcast.name);
            }
            return m_Consume;
        }
    }

    [Fact]
    public void BroadcastReachesListenersInOrderOnNextUpdateUntilConsumed()
    {
        BroadcastManager manager = null;
        Engine.BuildScene(() => manager = Add<BroadcastManager>("Broadcasts"));
        Engine.Frame();
        List<string> heard = new List<string>();
        Listener first = new Listener { m_Heard = heard, m_Name = "first", m_Consume = true };
        Listener second = new Listener { m_Heard = heard, m_Name = "second" };
        // The helper is given BroadcastManager.comp rather than manager, so the test relies on
        // comp being the manager just built; second is attached before first, and the order the
        // test later expects, second then first, follows the order of attaching.
        new BroadcastListenerHelper(BroadcastManager.comp, second, new string[] { "CoreTests+Heard" }).Attach();
        manager.AttachListeners(first, new string[] { "CoreTests+Heard" });

        // QueueBroadcast is expected to return true for Heard, which has listeners, and false for
        // Other, which no listener asked for, and to deliver nothing until the next frame runs.
        Assert.True(manager.QueueBroadcast(new Heard()));
        Assert.False(manager.QueueBroadcast(new Other()));
        Assert.Empty(heard);
        Engine.Frame();
        Assert.Equal(new string[] { "second:CoreTests+Heard", "first:CoreTests+Heard" }, heard);

        // Once second consumes the message, first is expected not to hear it at all.
        second.m_Consume = true;
        heard.Clear();
        manager.QueueBroadcast(new Heard());
        Engine.Frame();
        Assert.Equal(new string[] { "second:CoreTests+Heard" }, heard);

        // second now detaches itself inside Listen without consuming; the expected list shows
        // first still hears this same message, so a detach during delivery is expected not to cut
        // short the pass over the other listeners.
        second.m_Consume = false;
        second.m_DetachFrom = manager;
        heard.Clear();
        manager.QueueBroadcast(new Heard());
        Engine.Frame();
        Assert.Equal(new string[] { "second:CoreTests+Heard", "first:CoreTests+Heard" }, heard);
    }

    [Fact]
    public void LimitedQueueProcessingLeavesTheRestForTheNextFrame()
    {
        BroadcastManager manager = null;
        Engine.BuildScene(() => manager = Add<BroadcastManager>("Broadcasts"));
        manager.m_LimitQueueProcessing = true;
        manager.m_QueueProcessTime = 0.05f;
        Engine.Frame();
        List<string> heard = new List<string>();
        manager.AttachListener(new Listener { m_Heard = heard, m_Name = "l", m_SleepMs = 60 }, "CoreTests+Heard");
        // Five messages wait; since a single message already overruns the budget, the test expects
        // exactly one per frame, one heard after the first frame and two after the second, with
        // three still queued.
        for (int i = 0; i < 5; i++)
        {
            manager.QueueBroadcast(new Heard());
        }
        Engine.Frame();
        // Each message takes 60 ms of real time, over the 0.05 s budget.
        Assert.Single(heard);
        Engine.Frame();
        Assert.Equal(2, heard.Count);
    }

    /// <summary>
    /// Listen counts each message and returns false, so it never consumes; StopListening clears
    /// listenToBroadcasts, after which the test expects the count to stay where it was.
    /// </summary>
    class ListeningBehaviour : CustomMonoBehaviour, IBroadcastListener
    {
        public int m_Count;

        void Start()
        {
            broadcasts = new string[] { "CoreTests+Heard" };
            listenToBroadcasts = true;
        }

        public bool Listen(IBroadcast broadcast)
        {
            m_Count++;
            return false;
        }

        public void StopListening()
        {
            listenToBroadcasts = false;
        }
    }

    [Fact]
    public void CustomMonoBehaviourListensThroughItsHelperAndDisablesOnAwake()
    {
        ListeningBehaviour listening = null;
        ListeningBehaviour disabled = null;
        Engine.BuildScene(() =>
        {
            Add<BroadcastManager>("Broadcasts");
            listening = Add<ListeningBehaviour>("Listening");
            disabled = Add<ListeningBehaviour>("Disabled");
            // m_DisableOnAwake is set inside the build callback, before the first frame, and the
            // test expects that frame to leave this object disabled.
            disabled.m_DisableOnAwake = true;
        });
        Engine.Frame();
        Assert.False(disabled.enabled);
        BroadcastManager.comp.QueueBroadcast(new Heard());
        Engine.Frame();
        Assert.Equal(1, listening.m_Count);
        listening.StopListening();
        BroadcastManager.comp.QueueBroadcast(new Heard());
        Engine.Frame();
        Assert.Equal(1, listening.m_Count);
    }

    [Fact]
    public void ConfigLoadsTheShippedResourceWithKeysInAnyCase()
    {
        // With null, Init is expected to load the shipped config; a key that is missing gives an
        // empty string from GetString and 0 from GetInt.
        Dravevia.ConfigHandler.Init(null);
        Assert.Equal("0", Dravevia.ConfigHandler.GetString("stigstoreenabledonandroid"));
        Assert.Equal(0, Dravevia.ConfigHandler.GetInt("AdMobEnabled_Android"));
        Assert.Equal(string.Empty, Dravevia.ConfigHandler.GetString("NoSuchKey"));
        Assert.Equal(0, Dravevia.ConfigHandler.GetInt("NoSuchKey"));

        // The Speed line has an empty field between its two tabs, yet GetFloat reads 2.5 and index
        // 1 gives "fast", so empty fields are expected to be skipped; SPEED and speed both find
        // Speed, a key with no value does not count as existing, and a line starting with // is
        // not a key.
        Dravevia.ConfigHandler.Init(new TextAsset("// comment\r\nSpeed\t\t2.5\tfast\r\nlonely\r\n"));
        Assert.Equal(2.5f, Dravevia.ConfigHandler.GetFloat("SPEED"));
        Assert.Equal("fast", Dravevia.ConfigHandler.GetString("speed", 1));
        Assert.False(Dravevia.ConfigHandler.KeyExists("lonely"));
        Assert.False(Dravevia.ConfigHandler.KeyExists("// comment"));
    }

    [Fact]
    public void IntegrityIsReadyOnceTheConfigIs()
    {
        // The config is initialised after the scene is built but before its first frame, and after
        // that one frame Integrity is expected to have an instance and be ready.
        Engine.BuildScene(() => Add<Integrity>("Integrity"));
        Dravevia.ConfigHandler.Init(null);
        Engine.Frame();
        Assert.NotNull(Integrity.instance);
        Assert.True(Integrity.isReady);
    }

    /// <summary>
    /// Each pass adds its index and then yields, so the job takes one step per resumption: with
    /// count 3, done grows to 0, then 0 1, then 0 1 2, and the next resumption ends the iterator.
    /// </summary>
    static IEnumerator Steps(List<int> done, int count)
    {
        for (int i = 0; i < count; i++)
        {
            done.Add(i);
            yield return null;
        }
    }

    [Fact]
    public void JobRunsOneStepAFrameAndRaisesItsEvents()
    {
        Engine.BuildScene(() => Add<JobManager>("Jobs"));
        List<string> events = new List<string>();
        List<Job> completed = new List<Job>();
        System.Action<Job> onCompleted = job => completed.Add(job);
        JobManager.onJobCompleted += onCompleted;
        try
        {
            List<int> done = new List<int>();
            Job job = Job.create(Steps(done, 3));
            job.onEvent += e => events.Add(e.ToString());
            // start alone runs no step; the first step is expected with the next frame.
            job.start();
            Assert.Empty(done);
            Engine.Frame();
            Assert.Single(done);
            // While paused, 0.2 s of frames adds no step; after resume, 0.2 s is expected to
            // finish the remaining steps, with events in Started, Paused, Resumed, Completed order
            // and the job reported once to onJobCompleted.
            job.pause();
            Engine.Run(0.2f);
            Assert.Single(done);
            job.resume();
            Engine.Run(0.2f);
            Assert.Equal(new int[] { 0, 1, 2 }, done);
            Assert.False(job.isRunning);
            Assert.Equal(new string[] { "Started", "Paused", "Resumed", "Completed" }, events);
            Assert.Equal(new Job[] { job }, completed);

            List<int> killedDone = new List<int>();
            Job killed = Job.create(Steps(killedDone, 10));
            killed.start();
            Engine.Run(0.1f);
            killed.kill();
            // The count is taken right after kill; half a second more is expected to add no step,
            // and completed still holding only the first job shows a killed job is not reported as
            // completed.
            int steps = killedDone.Count;
            Engine.Run(0.5f);
            Assert.Equal(steps, killedDone.Count);
            Assert.Single(completed);

            Job delayed = Job.create(Steps(new List<int>(), 100));
            delayed.start();
            // kill with 0.2 s is expected to leave the job running after 0.1 s and stop it by 0.3
            // s; 100 steps at one a frame cannot end by themselves in 0.3 s of 1/30 s frames,
            // about nine frames, so the stop comes from the delayed kill.
            delayed.kill(0.2f);
            Engine.Run(0.1f);
            Assert.True(delayed.isRunning);
            Engine.Run(0.2f);
            Assert.False(delayed.isRunning);
        }
        finally
        {
            JobManager.onJobCompleted -= onCompleted;
        }
    }
}

// Stand-in for Android's main (UI) thread, not the real one: one thread runs a queue of work items,
// and MAUI's dispatcher, timers and MainThread, and every `await` on that thread, post back into it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Dispatching;

namespace AndroidHost
{
    /// <summary>
    /// The UI thread's message queue. Run takes the work items in order on the thread that calls it;
    /// each time the queue runs dry it calls the idle action once, then the waiters of WhenIdle.
    /// </summary>
    sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<Action> idleWaiters = new List<Action>();
        Thread thread;
        bool stopped;

        public bool OnLoop => Thread.CurrentThread == thread;

        public void Post(Action action) => queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (OnLoop)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            queue.Add(() =>
            {
                try { d(state); }
                finally { done.Set(); }
            });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs <paramref name="action"/> on the loop once it has nothing left to do (after all that was posted before).</summary>
        public void WhenIdle(Action action)
        {
            lock (idleWaiters) idleWaiters.Add(action);
            queue.Add(() => { });
        }

        public void Stop() => Post(() => stopped = true);

        /// <summary>
        /// Runs the queue on the calling thread until Stop. An exception leaves Run, as it ends an
        /// Android app, unless it only says that net10.0 lacks the platform code for a call.
        /// </summary>
        public void Run(Action start, Action idle)
        {
            thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            queue.Add(start);
            while (!stopped)
            {
                if (!queue.TryTake(out var action))
                {
                    idle();
                    // A waiter is added after the work it waits for was posted: with the queue still
                    // empty here, that work has run.
                    var waiters = Array.Empty<Action>();
                    lock (idleWaiters)
                        if (queue.Count == 0)
                        {
                            waiters = idleWaiters.ToArray();
                            idleWaiters.Clear();
                        }
                    foreach (var waiter in waiters) waiter();
                    action = queue.Take();
                }
                try
                {
                    action();
                }
                catch (Exception e) when (e.GetType().Name == "NotImplementedInReferenceAssemblyException")
                {
                    // net10.0 has no platform code for that call: Android would
                    // have answered it, so the app is not ended; the call that needed it is abandoned.
                    var call = e.TargetSite;
                    Console.WriteLine($"[host] no platform code here for {call?.DeclaringType?.FullName}.{call?.Name}: that call is abandoned");
                }
            }
        }
    }

    /// <summary>MAUI's dispatcher for the UI thread (and its provider: there is a dispatcher on that thread only).</summary>
    sealed class LoopDispatcher : IDispatcher, IDispatcherProvider
    {
        readonly UiLoop loop;

        public LoopDispatcher(UiLoop loop)
        {
            this.loop = loop;
        }

        public bool IsDispatchRequired => !loop.OnLoop;

        public bool Dispatch(Action action)
        {
            loop.Post(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => loop.Post(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new LoopTimer(loop);

        public IDispatcher GetForCurrentThread() => loop.OnLoop ? this : null;
    }

    /// <summary>A dispatcher timer: its Tick runs on the UI thread.</summary>
    sealed class LoopTimer : IDispatcherTimer
    {
        readonly UiLoop loop;
        Timer timer;

        public LoopTimer(UiLoop loop)
        {
            this.loop = loop;
        }

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            if (timer != null) return;
            var period = Interval > TimeSpan.Zero ? Interval : TimeSpan.FromMilliseconds(1);
            Timer started = null;
            started = timer = new Timer(_ => loop.Post(() =>
            {
                if (timer != started) return;
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, period, IsRepeating ? period : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}

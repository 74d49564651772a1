// Stands in for the phone's UI thread (the Android main looper): one thread that runs the posted
// work in order, with a SynchronizationContext so that awaits in UI code come back to it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.Host.Platform
{
    /// <summary>
    /// The single UI thread. Work posted to it runs in order; an exception escaping a work item
    /// (an async void handler, for instance) is reported through <see cref="UnhandledException"/>,
    /// where a phone would close the app.
    /// </summary>
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue =
            new BlockingCollection<(SendOrPostCallback, object)>();

        private readonly Thread _thread;

        private readonly Stopwatch _clock = Stopwatch.StartNew();

        private int _pending;

        private long _lastActivity;

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        /// <summary>
        /// An exception that escaped a work item.
        /// </summary>
        public event Action<Exception> UnhandledException;

        /// <summary>
        /// Runs on the UI thread after each work item.
        /// </summary>
        public event Action AfterWork;

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>
        /// Work queued or running.
        /// </summary>
        public int Pending => Volatile.Read(ref _pending);

        /// <summary>
        /// Milliseconds since the last work item ended (0 while one is queued or running).
        /// </summary>
        public long QuietMilliseconds => Pending > 0 ? 0 : _clock.ElapsedMilliseconds - Interlocked.Read(ref _lastActivity);

        /// <summary>
        /// Work posted after <see cref="Stop"/> is dropped.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _pending);
            try
            {
                _queue.Add((d, state));
            }
            catch (InvalidOperationException)
            {
                Interlocked.Decrement(ref _pending);
            }
        }

        /// <summary>
        /// Ends the thread once the queued work has run.
        /// </summary>
        public void Stop() => _queue.CompleteAdding();

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }

            Invoke(() => d(state)).GetAwaiter().GetResult();
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Post(Action action) => Post(_ => action(), null);

        /// <summary>
        /// Runs the action on the UI thread; the task ends when it has run.
        /// </summary>
        public Task Invoke(Action action) => Invoke(() => { action(); return true; });

        public Task<T> Invoke<T>(Func<T> func)
        {
            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try
                {
                    completion.SetResult(func());
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }
            }, null);
            return completion.Task;
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    UnhandledException?.Invoke(e);
                }

                try
                {
                    AfterWork?.Invoke();
                }
                catch (Exception e)
                {
                    UnhandledException?.Invoke(e);
                }

                Interlocked.Exchange(ref _lastActivity, _clock.ElapsedMilliseconds);
                Interlocked.Decrement(ref _pending);
            }
        }

        /// <summary>
        /// Blocks until no work is queued and none ran for <paramref name="quiet"/>, and
        /// <paramref name="busyElsewhere"/> (e.g. HTTP requests in flight) is false; false on timeout.
        /// </summary>
        public bool WaitIdle(TimeSpan quiet, TimeSpan timeout, Func<bool> busyElsewhere = null)
        {
            if (IsCurrent)
                throw new InvalidOperationException("WaitIdle can't run on the UI thread.");

            var limit = Stopwatch.StartNew();
            while (limit.Elapsed < timeout)
            {
                if (QuietMilliseconds >= quiet.TotalMilliseconds && !(busyElsewhere?.Invoke() ?? false))
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }
    }
}

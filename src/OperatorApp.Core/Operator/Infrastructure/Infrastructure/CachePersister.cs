/*
 * Queues cache writes and saves them through a DbStorageProvider on one background task, so
 * Enqueue returns without touching storage. The constructor starts that save loop. Without
 * awaiting, it also asks the provider to clear items whose timestamp is more than two months old.
 * Finish lets the loop empty the queue and then waits for it to end. Dispose cancels the loop
 * instead, and anything still queued at that point is not saved.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Operator.Infrastructure.Interfaces;
using Operator.Infrastructure.Utils;

namespace Operator.Infrastructure.Infrastructure
{
    public class CachePersister : DisposableResource
    {
        private readonly DbStorageProvider _persistentCacheProvider;
        /// <summary>
        /// Each entry is key, timestamp, value; DoSave passes them to SetItem as key, value,
        /// timestamp.
        /// </summary>
        private readonly ConcurrentQueue<Tuple<string, DateTimeOffset, object>> _queue;
        private readonly CancellationTokenSource _cts;
        private readonly Task _saver;
        /// <summary>
        /// Set by Finish on the caller's thread and read by the save loop; volatile so the loop
        /// sees the change.
        /// </summary>
        private volatile bool _finishTask;

        public CachePersister(DbStorageProvider persistentCacheProvider)
        {
            _persistentCacheProvider = persistentCacheProvider;
            _queue = new ConcurrentQueue<Tuple<string, DateTimeOffset, object>>();
            _cts = new CancellationTokenSource();
            _saver = Task.Factory.StartNew(() => DoSave(_cts.Token), _cts.Token);
            Task.Run(() => BackgroundingRemoveExpiredCache());
        }

        public async Task BackgroundingRemoveExpiredCache()
        {
            await Task.Run(async () =>
                await _persistentCacheProvider.ClearItems((_, timestamp) => timestamp < DateTime.Now.AddMonths(-2)));
        }

        private void DoSave(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
                if (_queue.TryDequeue(out var t))
                {
                    // Items are saved one at a time in the order they were enqueued, which keeps
                    // the writes in sequence. A failed write loses only its own item; the loop goes
                    // on with the rest of the queue.
                    try
                    {
                        _persistentCacheProvider.SetItem(t.Item1, t.Item3, t.Item2).Wait();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    if (_finishTask)
                        return;

                    // An empty queue is polled every 500 ms, so a new item can wait up to about
                    // half a second before it is written.
                    Task.Delay(500).Wait();
                }
        }

        public void Enqueue(string key, DateTimeOffset timestamp, object value)
        {
            _queue.Enqueue(new Tuple<string, DateTimeOffset, object>(key, timestamp, value));
        }

        public void Finish()
        {
            _finishTask = true;
            _saver.Wait();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !Disposed)
            {
                // Stops the save loop when Finish was not called first.
                _cts.Cancel();
                _cts.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}

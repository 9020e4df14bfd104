/*
 * Combines the progress of any number of downloads and transfers into one periodic report. Callers
 * get reporters from GetDownloadReporter and GetTransferReporter, which register them in sets
 * under _lock, and then call Start to arm a one-second timer. On each tick, the totals and current
 * bytes of all reporters are summed. Per-tick byte deltas are kept in two 30-entry queues whose
 * averages give rates and times left, and the callback receives the overall fraction, the combined
 * time and both rates. Start may be called only once, and Dispose stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Networking;

namespace Operations
{
    public class OperationProgressAggregator : IDisposable
    {
        private const int SampleSeconds = 30;
        private const int TimerIntervalSec = 1;
        /// <summary>
        /// A download rate is reported only after this many samples are queued. Until then the
        /// download time stays TimeSpan.MaxValue.
        /// </summary>
        private const int MinimumIntervalsForRate = 5;
        /// <summary>
        /// Equals 5 MiB per second. It pre-fills the transfer rate queue and also estimates
        /// transfer time when no measured rate exists.
        /// </summary>
        private const long EstimatedTransferRate = 5 * 1024 * 1024;

        private readonly object _lock = new object();
        private readonly Action<OperationProgressReport> _aggregate;
        private readonly Timer _timer;
        private readonly FixedSizeQueue<long> _downloadRateQueue;
        private readonly FixedSizeQueue<long> _transferRateQueue;
        /// <summary>
        /// Reporters are only ever added and never removed, so finished ones still count toward the
        /// totals and the fraction.
        /// </summary>
        private readonly HashSet<Networking.DownloadManager.DownloadProgress> _downloadProgress = new HashSet<Networking.DownloadManager.DownloadProgress>();
        private readonly HashSet<TransferProgress> _transferProgress = new HashSet<TransferProgress>();

        private bool _started;
        /// <summary>
        /// Holds the summed download bytes from the last tick that had any progress, so each tick
        /// can enqueue only the bytes gained since then.
        /// </summary>
        private long _previousDownloadedBytes;
        private long _previousTransferredBytes;

        public OperationProgressAggregator(Action<OperationProgressReport> aggregate)
        {
            _aggregate = aggregate;
            _downloadRateQueue = new FixedSizeQueue<long>(SampleSeconds);
            // The transfer queue starts full with 30 copies of the estimate, so real samples blend
            // in gradually. After 3 ticks of 1 MiB each, the average is (27·5 + 3·1)/30 = 4.6
            // MiB/s.
            _transferRateQueue = new FixedSizeQueue<long>(SampleSeconds, EstimatedTransferRate);
            // This constructor leaves the timer unarmed, so nothing fires until Start calls
            // Change.
            _timer = new Timer(TimerTick);
        }

        public void Dispose() => _timer.Dispose();

        public void Start()
        {
            lock (_lock)
            {
                // A second call throws, so the timer period is set only once.
                if (_started) throw new InvalidOperationException();
                _started = true;
                _timer.Change(TimeSpan.FromSeconds(TimerIntervalSec), TimeSpan.FromSeconds(TimerIntervalSec));
            }
        }

        public Networking.DownloadManager.DownloadProgress GetDownloadReporter(long totalBytes)
        {
            var downloadProgress = new Networking.DownloadManager.DownloadProgress(totalBytes);
            // The reporter is registered before it is returned, so the next tick already includes
            // its TotalBytes.
            lock (_lock) _downloadProgress.Add(downloadProgress);
            return downloadProgress;
        }

        public IProgress<long> GetTransferReporter(long totalBytes)
        {
            var transferProgress = new TransferProgress(totalBytes);
            lock (_lock) _transferProgress.Add(transferProgress);
            return transferProgress;
        }

        /// <summary>
        /// Runs on a thread-pool thread once a second. The callback is invoked while _lock is held,
        /// so registrations from other threads wait until it returns.
        /// </summary>
        private void TimerTick(object _)
        {
            lock (_lock)
            {
                var (totalDownloadBytes, totalCurrentDownloadBytes, downloadRate, downloadTime) = GetDownloadInfo();
                var (totalTransferBytes, totalCurrentTransferBytes, transferRate, transferTime) = GetTransferInfo();

                // Remains 1.0 when there are no reporters or all totals are zero. With 50 of 100
                // download bytes and 25 of 100 transfer bytes, it is 75/200 = 0.375.
                var totalPercent = 1.0;

                var totalBytes = totalDownloadBytes + totalTransferBytes;
                if (totalBytes > 0)
                    totalPercent = (totalCurrentDownloadBytes + totalCurrentTransferBytes) / (double) totalBytes;

                var totalTime = TimeSpan.MaxValue;
                // Transfer time always gets a finite value, so the total is MaxValue exactly when
                // the download time is still unknown.
                if (downloadTime != TimeSpan.MaxValue && transferTime != TimeSpan.MaxValue) totalTime = downloadTime + transferTime;

                _aggregate(new OperationProgressReport(totalPercent, totalTime, downloadRate, transferRate));
            }
        }

        private (long TotalBytes, long CurrentBytes, double DownloadRate, TimeSpan TimeLeft) GetDownloadInfo()
        {
            var totalDownloadBytes = 0L;
            var totalCurrentDownloadBytes = 0L;

            foreach (var progress in _downloadProgress)
            {
                totalDownloadBytes += progress.TotalBytes;
                totalCurrentDownloadBytes += progress.CurrentBytes;
            }

            // Nothing is sampled until some bytes have arrived, so the first delta is the whole
            // first count, measured from zero.
            if (totalCurrentDownloadBytes > 0)
            {
                var deltaDownloadedBytes = totalCurrentDownloadBytes - _previousDownloadedBytes;
                // A tick with no progress drops the oldest sample instead of adding a zero. A long
                // stall therefore shrinks the queue, and once fewer than five samples remain the
                // rate falls back to 0.
                if (deltaDownloadedBytes == 0)
                    _downloadRateQueue.Dequeue();
                else
                    _downloadRateQueue.Enqueue(deltaDownloadedBytes);

                _previousDownloadedBytes = totalCurrentDownloadBytes;
            }

            var downloadTime = TimeSpan.MaxValue;
            double downloadRate;
            var totalDownloadBytesRemaining = totalDownloadBytes - totalCurrentDownloadBytes;

            // This also covers the case with no reporters, which yields rate 0 and time zero.
            if (totalDownloadBytesRemaining == 0)
            {
                downloadRate = 0;
                downloadTime = TimeSpan.Zero;
            }
            else
            {
                downloadRate = GetDownloadRate(totalCurrentDownloadBytes, totalDownloadBytes);
                // While the rate is 0 (too early, or stalled), the time left stays MaxValue.
                if (downloadRate > 0) downloadTime = TimeSpan.FromSeconds(totalDownloadBytesRemaining / downloadRate);
            }

            return (totalDownloadBytes, totalCurrentDownloadBytes, downloadRate, downloadTime);
        }

        private (long TotalBytes, long CurrentBytes, double TransferRate, TimeSpan TimeLeft) GetTransferInfo()
        {
            var totalTransferBytes = 0L;
            var totalCurrentTransferBytes = 0L;

            foreach (var progress in _transferProgress)
            {
                totalTransferBytes += progress.TotalBytes;
                totalCurrentTransferBytes += progress.CurrentBytes;
            }

            if (totalCurrentTransferBytes > 0)
            {
                var deltaTransferredBytes = totalCurrentTransferBytes - _previousTransferredBytes;
                // As with downloads, a stalled tick removes the oldest sample, which also drains
                // the pre-filled estimates.
                if (deltaTransferredBytes == 0)
                    _transferRateQueue.Dequeue();
                else
                    _transferRateQueue.Enqueue(deltaTransferredBytes);

                _previousTransferredBytes = totalCurrentTransferBytes;
            }

            double transferRate;

            var totalTransferBytesRemaining = totalTransferBytes - totalCurrentTransferBytes;

            TimeSpan transferTime;
            if (totalTransferBytesRemaining == 0)
            {
                transferRate = 0;
                transferTime = TimeSpan.Zero;
            }
            else
            {
                transferRate = GetTransferRate(totalCurrentTransferBytes, totalTransferBytes);
                // Unlike downloads, a zero rate falls back to the 5 MiB/s estimate. For example,
                // 50 MiB remaining gives 10 seconds.
                transferTime = transferRate > 0
                    ? TimeSpan.FromSeconds(totalTransferBytesRemaining / transferRate)
                    : TimeSpan.FromSeconds(totalTransferBytesRemaining / (double) EstimatedTransferRate);
            }

            return (totalTransferBytes, totalCurrentTransferBytes, transferRate, transferTime);
        }

        private double GetDownloadRate(long downloadedBytes, long totalBytes)
        {
            // No bytes have been downloaded - doesn't compute
            if (downloadedBytes == 0) return 0;

            // Completed download - don't bother calculating
            if (downloadedBytes == totalBytes) return 0;

            // Don't have four or five 1-second samples of the download rate - too early
            if (_downloadRateQueue.Count < MinimumIntervalsForRate) return 0;

            // The queue holds bytes gained per tick, so dividing by the one-second interval gives
            // bytes per second.
            return _downloadRateQueue.Average() / TimerIntervalSec;
        }

        private double GetTransferRate(long transferredBytes, long totalBytes)
        {
            // No bytes have been transferred - doesn't compute
            if (transferredBytes == 0) return 0;

            // Completed transfer - don't bother calculating
            if (transferredBytes == totalBytes) return 0;

            // Don't have four or five 1-second samples of the transfer rate - too early
            if (_transferRateQueue.Count < MinimumIntervalsForRate) return 0;

            // With the pre-filled queue, this starts near 5 MiB/s as soon as any bytes have been
            // transferred.
            return _transferRateQueue.Average() / TimerIntervalSec;
        }

        /// <summary>
        /// A queue bounded to a fixed size that keeps its own lock around every access.
        /// </summary>
        private class FixedSizeQueue<T> : IEnumerable<T>
        {
            private readonly int _size;
            private readonly Queue<T> _queue;
            private readonly object _lock = new object();

            public FixedSizeQueue(int size)
            {
                _size = size;
                _queue = new Queue<T>(size);
            }

            /// <summary>
            /// Fills the queue to capacity with copies of item, so Count starts at size.
            /// </summary>
            public FixedSizeQueue(int size, T item)
            {
                _size = size;
                _queue = new Queue<T>(Enumerable.Repeat(item, size));
            }

            public int Count
            {
                get
                {
                    lock (_lock)
                    {
                        return _queue.Count;
                    }
                }
            }

            public void Enqueue(T item)
            {
                lock (_lock)
                {
                    // When the queue is full, the oldest entry is evicted to make room, keeping at
                    // most _size entries.
                    if (_queue.Count == _size) _queue.Dequeue();
                    _queue.Enqueue(item);
                }
            }

            /// <summary>
            /// Removes the oldest entry and does nothing when the queue is empty.
            /// </summary>
            public void Dequeue()
            {
                lock (_lock)
                {
                    if (_queue.Count > 0) _queue.Dequeue();
                }
            }

            public IEnumerator<T> GetEnumerator()
            {
                lock (_lock)
                {
                    // Enumerates a snapshot list, so the lock is released before Average walks the
                    // values.
                    return _queue.ToList().GetEnumerator();
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                lock (_lock)
                {
                    return _queue.ToList().GetEnumerator();
                }
            }
        }

        /// <summary>
        /// Its CurrentBytes follows the latest absolute byte count passed to Report.
        /// </summary>
        private class TransferProgress : Progress<long>
        {
            public TransferProgress(long totalBytes)
            {
                TotalBytes = totalBytes;
            }

            public long CurrentBytes { get; private set; }

            public long TotalBytes { get; }

            /// <summary>
            /// Progress&lt;T&gt; invokes OnReport through the captured synchronization context, so
            /// CurrentBytes may update after Report returns. Since base.OnReport is not called, the
            /// ProgressChanged event is not raised.
            /// </summary>
            protected override void OnReport(long value)
            {
                CurrentBytes = value;
            }
        }
    }
}

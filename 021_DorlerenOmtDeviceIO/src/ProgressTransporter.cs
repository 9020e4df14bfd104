using System;
using System.Diagnostics;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Carries the byte progress of a batch of transfers to one progress delegate: the bytes of the
    /// finished files plus the bytes sent of the current one, out of the batch total.
    /// </summary>
    public class ProgressTransporter : ITransferProgress
    {
        private readonly ProgressDelegate m_progressDelegate;
        private readonly Stopwatch m_stopwatch = Stopwatch.StartNew();
        private long m_cumulative;
        private long m_partial;

        public ProgressTransporter(ProgressDelegate progressDelegate, long total)
        {
            m_progressDelegate = progressDelegate;
            Total = total;
        }

        public bool HasDelegate => m_progressDelegate != null;

        public double Completed => m_cumulative + m_partial;

        public double Total { get; }

        public double Rate => m_stopwatch.Elapsed.TotalSeconds > 0 ? Completed / m_stopwatch.Elapsed.TotalSeconds : 0;

        public Units Units => Units.Bytes;

        /// <summary>
        /// Reports the bytes sent so far of the file in transfer.
        /// </summary>
        public void NotifyPartialProgress(long sent)
        {
            m_partial = sent;
            m_progressDelegate?.Invoke(this);
        }

        /// <summary>
        /// Counts a finished file and starts the next one at zero.
        /// </summary>
        public void IncreaseCumulative(long bytes)
        {
            m_cumulative += bytes;
            m_partial = 0;
            m_progressDelegate?.Invoke(this);
        }
    }
}

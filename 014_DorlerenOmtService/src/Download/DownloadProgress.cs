/*
 * Immutable snapshot of a transfer's progress, measured in bytes: completed amount, total, and
 * rate. The long counts are widened to double so the percentage can be computed.
 */
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadProgress : ITransferProgress
    {
        private readonly double m_completed;
        private readonly double m_total;
        private readonly double m_rate;

        public double Completed
        {
            get { return m_completed; }
        }

        public double Total
        {
            get { return m_total; }
        }

        public double Rate
        {
            get { return m_rate; }
        }

        public Units Units
        {
            get { return Units.Bytes; }
        }

        public double PercentComplete
        {
            get
            {
                // Also catches a total of zero, which avoids dividing by zero. For example, 250 of
                // 1000 gives 25, while 0 of 0 or 1200 of 1000 gives 100.
                if (m_total <= m_completed)
                {
                    return 100.0;
                }
                return (m_completed / m_total) * 100;
            }
        }

        public DownloadProgress(long complete, long total, double rate)
        {
            m_completed = complete;
            m_total = total;
            m_rate = rate;
        }
    }
}

/*
 * Holds an unchanging snapshot of a transfer, always reported in bytes, built from completed and
 * total byte counts and a rate.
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
                // Covers a total of zero and a count that has passed the total, so no division by
                // zero happens; otherwise 50 of 200 bytes gives 25.
                if (m_total <= m_completed)
                {
                    return 100;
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

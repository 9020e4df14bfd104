/*
 * Reports how many downloads a cancellation cancelled. The count is stored without checks.
 */
namespace Dorleren.Omt.Service.Download
{
    public class DownloadCancellationResponse
    {
        private readonly int m_cancelledCount;

        public int CancelledCount
        {
            get { return m_cancelledCount; }
        }

        public DownloadCancellationResponse(int cancelledCount)
        {
            m_cancelledCount = cancelledCount;
        }
    }
}

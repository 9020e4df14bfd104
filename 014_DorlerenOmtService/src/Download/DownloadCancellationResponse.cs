/*
 * Immutable result carrying a cancelled count, which the constructor stores without any range
 * check.
 */
namespace Dorleren.Omt.Service.Download
{
    public class DownloadCancellationResponse
    {
        private readonly int m_cancelledCount;
        public int CancelledCount => m_cancelledCount;

        public DownloadCancellationResponse(int cancelledCount)
        {
            m_cancelledCount = cancelledCount;
        }
    }
}

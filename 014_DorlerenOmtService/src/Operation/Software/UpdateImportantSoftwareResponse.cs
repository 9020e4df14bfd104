/*
 * Immutable result of an important software update. It holds the update status, the operation
 * token, and the required and expected free space. Both space values are zero unless the caller
 * supplies them.
 */
namespace Dorleren.Omt.Service.Operation.Software
{
    public class UpdateImportantSoftwareResponse : IContinuableResult
    {
        private readonly UpdateSoftwareStatus m_status;
        private readonly OperationToken m_token;
        private readonly long m_totalRequiredSpace;
        private readonly long m_totalExpectedFreeSpace;

        public bool IsComplete
        {
            // This is true only when the status is Complete.
            get { return UpdateStatus == UpdateSoftwareStatus.Complete; }
        }

        public UpdateSoftwareStatus UpdateStatus
        {
            get { return m_status; }
        }

        public OperationToken Token
        {
            get { return m_token; }
        }

        public long TotalRequiredSpace
        {
            get { return m_totalRequiredSpace; }
        }

        public long TotalExpectedFreeSpace
        {
            get { return m_totalExpectedFreeSpace; }
        }

        public UpdateImportantSoftwareResponse(UpdateSoftwareStatus status, OperationToken token, long totalRequiredSpace = 0, long totalExpectedFreeSpace = 0)
        {
            m_status = status;
            m_token = token;
            m_totalRequiredSpace = totalRequiredSpace;
            m_totalExpectedFreeSpace = totalExpectedFreeSpace;
        }
    }
}

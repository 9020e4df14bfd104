/*
 * Immutable backup result: PerformedBackup is false when no files were found to copy and true once
 * the transfer finished.
 */
namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class BackupResponse
    {
        private readonly bool m_performedBackup;

        public bool PerformedBackup => m_performedBackup;

        public BackupResponse(bool performedBackup)
        {
            m_performedBackup = performedBackup;
        }
    }
}

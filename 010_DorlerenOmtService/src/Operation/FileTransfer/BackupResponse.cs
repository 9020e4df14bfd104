using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a response detail for a device backup request.
    /// </summary>
    [DataContract]
    public class BackupResponse
    {
        /// <summary>
        /// True if a backup was performed, otherwise false.
        /// </summary>
        public bool PerformedBackup
        {
            get{ return m_performedBackup; }
        }
        [DataMember(Order = 0, Name = "PerformedBackup")]
        private readonly bool m_performedBackup;

        /// <summary>
        /// Constructs a new BackupResponse.
        /// </summary>
        /// <param name="performedBackup">True if a backup was performed, otherwise false.</param>
        public BackupResponse(bool performedBackup)
        {
            // False means no backup was carried out; this type carries no reason or error detail
            // for that outcome.
            m_performedBackup = performedBackup;
        }
    }
}

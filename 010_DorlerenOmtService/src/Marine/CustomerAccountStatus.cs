namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents a Dorleren Customer Account status.
    /// </summary>
    public class CustomerAccountStatus
    {
        /// <summary>
        /// CanDownload and StatusCode are stored independently; the constructor does not check that
        /// the flag agrees with the code, so callers should read each on its own.
        /// </summary>
        private readonly bool m_canDownload;
        private readonly CustomerAccountCode m_statusCode;

        public bool CanDownload
        {
            get { return m_canDownload; }
        }

        public CustomerAccountCode StatusCode
        {
            get { return m_statusCode; }
        }

        /// <summary>
        /// Constructor for a CustomerAccountStatus.
        /// </summary>
        /// <param name="canDownload">A flag indicating if this account is able to download chart content.</param>
        /// <param name="statusCode">The account status.</param>
        public CustomerAccountStatus(bool canDownload, CustomerAccountCode statusCode)
        {
            m_canDownload = canDownload;
            m_statusCode = statusCode;
        }
    }
}

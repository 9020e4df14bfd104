namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// Represents the response to a complete map download request.
    /// </summary>
    public class CompletedDownloadResponse
    {
        /// <summary>
        /// Gets the bytes that completed the prior map download.
        /// </summary>
        private readonly long m_completedBytes;

        /// <inheritdoc />
        public long CompletedBytes => m_completedBytes;

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        /// <param name="bytes">The complete light underlying map bytes.</param>
        public CompletedDownloadResponse(long bytes)
        {
            m_completedBytes = bytes;
        }
    }
}

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Download status for <see cref="IDownloadable"/>
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// No download record exists.
        /// </summary>
        Unknown,

        /// <summary>
        /// Download is valid. For example, there may be two file records associated with a <see cref="IDownloadable"/>, and the file record is now complete.
        /// </summary>
        Valid,

        /// <summary>
        /// Download is still transferring the file(s).
        /// </summary>
        DownloadInProgress,

        /// <summary>
        /// Download had some error and is not valid for use. Download may exist in in database but requires additional processing to become valid.
        /// </summary>
        Invalid
    }
}

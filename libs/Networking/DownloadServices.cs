namespace Networking.DownloadServices
{
    /// <summary>
    /// Where the files that Connect queues for a unit are fetched from.
    /// </summary>
    public static class DownloadServiceUrls
    {
        public static string BaseUrl => LegacyOverrides.SyncBaseUrl + "download-service/";
    }
}

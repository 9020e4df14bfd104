namespace Networking
{
    /// <summary>
    /// The networking library's stored settings: the download speed last measured.
    /// </summary>
    public class NetworkingSettings : Services.SettingsBase
    {
        public double EstimatedDownloadSpeed { get; set; }

        public static NetworkingSettings Get() => Get<NetworkingSettings>() ?? new NetworkingSettings();
    }
}

using System.Runtime.Serialization;

namespace Dorleren.Omt.Express.UI.Wifi
{
    [DataContract]
    public class WifiOAuth
    {
        public string Consumer { get; set; }
        public string Secret { get; set; }
        public string OAuthToken { get; set; }
        public string OAuthTokenSecret { get; set; }

        public WifiOAuth()
        {
            Consumer = string.Empty;
            Secret = string.Empty;
            OAuthToken = string.Empty;
            OAuthTokenSecret = string.Empty;
        }
    }
}

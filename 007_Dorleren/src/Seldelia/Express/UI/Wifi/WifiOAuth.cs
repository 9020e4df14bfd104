/*
 * Holds four OAuth strings, marked for data contract serialization, which the wifi save copies
 * into the device credentials; the constructor sets each one to an empty string.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Express.UI.Wifi
{
    [DataContract]
    public class WifiOAuth
    {
        [DataMember]
        public string Consumer { get; set; }
        [DataMember]
        public string Secret { get; set; }
        [DataMember]
        public string OAuthToken { get; set; }
        [DataMember]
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

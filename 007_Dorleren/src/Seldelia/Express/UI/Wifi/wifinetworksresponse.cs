using System;
using Dorleren.Seldelia.Express.Models;

namespace Dorleren.Seldelia.Express.UI.Wifi
{
    /// <summary>
    /// Outcome passed back from the networks dialog: an error, the saved item, or new Wi-Fi data.
    /// </summary>
    public class WifiNetworksResponse
    {
        public Exception Exception { get; set; }

        public AccessPointItem SavedAccessPoint { get; set; }

        public WifiData NewWifiData { get; set; }
    }
}

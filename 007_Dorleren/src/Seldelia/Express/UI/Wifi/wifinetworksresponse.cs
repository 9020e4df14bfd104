/*
 * Holds the result of a Wi-Fi operation: an exception, the saved access point item and new Wi-Fi
 * data.
 */
using System;
using Dorleren.Omt.Express.Models;

namespace Dorleren.Omt.Express.UI.Wifi
{
    public class WifiNetworksResponse
    {
        public Exception Exception { get; set; }

        public AccessPointItem SavedAccessPoint { get; set; }

        public WifiData NewWifiData { get; set; }
    }
}

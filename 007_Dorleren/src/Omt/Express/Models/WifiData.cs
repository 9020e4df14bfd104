using System.Collections.Generic;
using System.Linq;
using fitness;
using Networking;
using Dorleren.Omt.Express.UI.Wifi;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Wraps the device's wireless setup report and the agent data sent back to it. Both parts are
    /// never null after construction.
    /// </summary>
    public class WifiData
    {
        /// <summary>
        /// Null device data becomes an empty instance, so reading the properties below does not
        /// fail.
        /// </summary>
        private readonly WifiSetupDevice m_wifiSetupDevice;
        private readonly WifiSetupAgent m_wifiSetupAgent;

        public List<ScannedAccessPoint> ScannedAccessPoints => m_wifiSetupDevice.scanned_aps;
        public List<StoredAccessPoint> StoredAccessPoints => m_wifiSetupAgent.stored_aps;

        /// <summary>
        /// The maximum number of access points that a device is capable of storing
        /// </summary>
        /// <value>Defaults to 7 if the device doesn't specify the number of access points it can hold</value>
        public int MaxStoredAccessPoints
        { 
            get
            {
                // An example: a device without a limits struct stores at most 7 access points,
                // while one that reports max_access_points of 12 gets 12.
                if (m_wifiSetupDevice.limits == null)
                {
                    //this device is using version2 of the limits struct. version2 had a rate limit for access point
                    //setup which could only be flashed 10 times. This became very limiting for automation and we changed it to version3
                    //that added a `max_access_points` field to the limits struct. If the device is using version3 or greater it will have 
                    //a limits struct and the `max_access_points. But if the device doesn't have a limits struct MDC assumes it doesn't have a setup access point rate limit
                    //so we need to provide a default max number of access points.
                    return 7;
                }

                return m_wifiSetupDevice.limits.max_access_points;
            }  
        }
        public bool NeedsCredentials => m_wifiSetupDevice.needs_credentials;
        public OAuthCredentials Credentials
        {
            get => m_wifiSetupAgent.credentials;
            set => m_wifiSetupAgent.credentials = value;
        }

        public WifiSetupAgent WifiSetupAgent => m_wifiSetupAgent;

        public GcsLocationType GcsLocationType
        {
            get => WifiSetupAgent.gcs_location;
            set => WifiSetupAgent.gcs_location = value;
        }

        /// <summary>
        /// When no agent data is supplied, the new agent starts from the device's stored access
        /// points with duplicates removed. Supplied agent data is used as is, without merging.
        /// </summary>
        public WifiData(WifiSetupDevice wifiSetupDevice, WifiSetupAgent wifiSetupAgent)
        {
            m_wifiSetupDevice = wifiSetupDevice ?? new WifiSetupDevice();
            m_wifiSetupAgent = wifiSetupAgent ?? new WifiSetupAgent();

            if (wifiSetupAgent == null)
                m_wifiSetupAgent.stored_aps.AddRange(m_wifiSetupDevice.stored_aps.Distinct());
        }

        public WifiData()
        {
            m_wifiSetupDevice = new WifiSetupDevice();
            m_wifiSetupAgent = new WifiSetupAgent();
        }

        /// <summary>
        /// Both Asia environments map to the CHINA location. Any environment not listed falls back
        /// to PRODUCTION.
        /// </summary>
        public static GcsLocationType GetGcsLocationType(DorlerenEnvironment dorlerenEnvironment)
        {
            switch (dorlerenEnvironment)
            {
                case DorlerenEnvironment.Production:
                    return GcsLocationType.PRODUCTION;
                case DorlerenEnvironment.Test:
                    return GcsLocationType.TEST;
                case DorlerenEnvironment.Stage:
                    return GcsLocationType.STAGE;
                case DorlerenEnvironment.Asia:
                case DorlerenEnvironment.AsiaTest:
                    return GcsLocationType.CHINA;
                default:
                    return GcsLocationType.PRODUCTION;
            }
        }
    }
}

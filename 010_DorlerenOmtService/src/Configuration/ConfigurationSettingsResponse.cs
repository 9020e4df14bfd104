using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Configuration
{
    /// <summary>
    /// Serialized by DataContractSerializer through the private readonly fields, which it sets
    /// directly without calling the constructor. Changing a Name or Order changes the wire format.
    /// </summary>
    [DataContract]
    public class ConfigurationSettingsResponse : IExtensibleDataObject
    {
        /// <summary>
        /// Gets the most recent syncs average ending speed
        /// </summary>
        [DataMember(Order = 0, Name = "HistoricalDownloadSpeed")]
        private readonly double? m_historicalDownloadSpeed;

        /// <summary>
        /// Gets the user proxy configuration
        /// </summary>
        [DataMember(Order = 1, Name = "Proxy")]
        private readonly ProxyInfo m_proxy;

        /// <summary>
        /// Gets the user data center region
        /// </summary>
        [DataMember(Order = 2, Name = "DataCenterCountryCode")]
        private readonly string m_dataCenterCountryCode;

        /// <summary>
        /// Gets whether Express may be launched (null when never set)
        /// </summary>
        [DataMember(Order = 3, Name = "WillLaunchExpress")]
        private readonly bool? m_willLaunchExpress;

        /// <summary>
        /// Gets the most recent syncs average ending speed
        /// </summary>
        public double? HistoricalDownloadSpeed
        {
            get { return m_historicalDownloadSpeed; }
        }

        /// <summary>
        /// Gets the user proxy configuration
        /// </summary>
        public ProxyInfo Proxy
        {
            get { return m_proxy; }
        }

        /// <summary>
        /// Gets the user data center region
        /// </summary>
        public string DataCenterCountryCode
        {
            get
            {
                return m_dataCenterCountryCode;
            }
        }

        /// <summary>
        /// Gets whether Express may be launched (null when never set)
        /// </summary>
        public bool? WillLaunchExpress
        {
            get { return m_willLaunchExpress; }
        }

        /// <summary>
        /// Extensible Data Object (currently unimplemented)
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Holds members the serializer does not recognise so they survive a round trip.
            get;
            set;
        }

        /// <summary>
        /// Initializes an Instance of <see cref="ConfigurationSettingsResponse"/> class.
        /// </summary>
        /// <param name="historicalDownloadSpeed">Most recent syncs calculated download speed</param>
        /// <param name="proxy">User proxy configuration info</param>        
        /// <param name="countryCode">The ISO country code for the user's selected data center.</param>
        /// <param name="willLaunchExpress">Whether Express may be launched</param>
        public ConfigurationSettingsResponse(double? historicalDownloadSpeed, ProxyInfo proxy, string countryCode, bool? willLaunchExpress = null)
        {
            // No argument is validated. Speed and proxy may be null and the country code may be
            // null or empty.
            m_historicalDownloadSpeed = historicalDownloadSpeed;
            m_proxy = proxy;
            m_dataCenterCountryCode = countryCode;
            m_willLaunchExpress = willLaunchExpress;
        }
    }
}

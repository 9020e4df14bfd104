using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Configuration
{
    /// <summary>
    /// Uses the same member names and orders as ConfigurationSettingsResponse, so both describe the
    /// same wire shape.
    /// </summary>
    [DataContract]
    public class ConfigurationSettingsRequest : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the most recent syncs average ending speed
        /// </summary>
        [DataMember(Order = 0, Name = "HistoricalDownloadSpeed")]
        public double? HistoricalDownloadSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the user proxy configuration
        /// </summary>
        [DataMember(Order = 1, Name = "Proxy")]
        public ProxyInfo Proxy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the user data center region
        /// </summary>
        [DataMember(Order = 2, Name = "DataCenterCountryCode")]
        public string DataCenterCountryCode
        {
            // Despite the summary, this property has a public setter.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether Express may be launched (null leaves it unchanged)
        /// </summary>
        [DataMember(Order = 3, Name = "ShouldStartExpress")]
        public bool? ShouldStartExpress
        {
            get;
            set;
        }

        /// <summary>
        /// Extensible Data Object (currently unimplemented)
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Describes a single Connect IQ application that is currently installed on the device.
    /// </summary>
    [DataContract]
    public class InstalledIqApp
    {
        /// <summary>
        /// The unique identifier for the installed Connect IQ application.
        /// </summary>
        [DataMember(Name = "AppId", Order = 1)]
        private readonly Guid m_appId;
        /// <summary>
        /// The version number of the installed Connect IQ application.
        /// </summary>
        [DataMember(Name = "Version", Order = 2)]
        private readonly long m_version;
        /// <summary>
        /// Gets the unique identifier for the installed Connect IQ application.
        /// </summary>
        public Guid AppId { get { return m_appId; } }
        /// <summary>
        /// Gets the version number of the installed Connect IQ application.
        /// </summary>
        public long Version { get { return m_version; } }
        /// <summary>
        /// Initializes a new instance of the <see cref="InstalledIqApp"/> class.
        /// </summary>
        /// <param name="appId">The identifier of the Connect IQ application.</param>
        /// <param name="version">The version number of the Connect IQ application.</param>
        public InstalledIqApp(Guid appId, long version)
        {
            // Both values are fixed at construction. Any change needs a new instance.
            m_appId = appId;
            m_version = version;
        }
    }
}

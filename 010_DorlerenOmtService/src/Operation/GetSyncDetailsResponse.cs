using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// Sync details response.
    /// </summary>
    [DataContract]
    public class GetSyncDetailsResponse
    {
        /// <summary>
        /// Gets the time of the last sync.
        /// </summary>
        /// <value>The time of the last sync.</value>
        public DateTime LastSyncTimestamp
        {
            get { return m_lastSyncTimestamp; }
        }
        
        /// <summary>
        /// Readonly and set only by the constructor, so the timestamp cannot change after the
        /// response is built.
        /// </summary>
        [DataMember(Order = 0, Name = "LastSyncTimestamp")]
        private readonly DateTime m_lastSyncTimestamp;

        /// <summary>
        /// The value is stored as given, with no conversion between local time and UTC.
        /// </summary>
        public GetSyncDetailsResponse(DateTime lastSyncTime)
        {
            m_lastSyncTimestamp = lastSyncTime;
        }
    }
}

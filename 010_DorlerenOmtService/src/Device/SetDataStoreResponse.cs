using Dorleren.Omt.Device.DataTypes;
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Response to saving a <see cref="IDataStore"/> to a <see cref="IDevice"/>
    /// </summary>
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    [KnownType(typeof(DataStore))]
    public class SetDataStoreResponse
    {
        /// <summary>
        /// Device the data store was saved to
        /// </summary>
        [DataMember(Order = 0, Name = "Device")]
        private readonly IDevice m_device;

        /// <summary>
        /// Id of the data store that was saved to the <see cref="IDevice"/>
        /// </summary>
        [DataMember(Order = 1, Name = "DataStoreId")]
        private readonly string m_dataStoreId;

        /// <summary>
        /// Data store that was saved to the <see cref="IDevice"/>
        /// </summary>
        [DataMember(Order = 2, Name = "DataStore")]
        private readonly IDataStore m_dataStore;

        /// <summary>
        /// Gets the <see cref="IDevice"/> the data was saved to
        /// </summary>
        public IDevice Device
        {
            get { return m_device; }
        }

        /// <summary>
        /// Gets the id of the <see cref="IDataStore"/> that was saved. The id of the file that was saved to <see cref="IDevice"/>
        /// </summary>
        public string DataStoreId
        {
            get { return m_dataStoreId; }
        }

        /// <summary>
        /// Gets the <see cref="IDataStore"/> that was saved to the <see cref="IDevice"/>
        /// </summary>
        public IDataStore DataStore
        {
            get { return m_dataStore; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetDataStoreResponse"/>
        /// </summary>
        /// <param name="device">Device the data store was saved to</param>
        /// <param name="dataStoreId">Id of the data store that was saved to the <see cref="IDevice"/></param>
        /// <param name="dataStore">Data store that was saved to the <see cref="IDevice"/></param>
        public SetDataStoreResponse(IDevice device, string dataStoreId, IDataStore dataStore)
        {
            // All three values must be present. A null device or data store throws
            // ArgumentNullException. A null, empty or whitespace id throws ArgumentException.
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (string.IsNullOrWhiteSpace(dataStoreId))
            {
                throw new ArgumentException("dataStoreId can not be empty");
            }

            if (dataStore == null)
            {
                throw new ArgumentNullException("dataStore");
            }

            // The fields are assigned only after every check has passed, so an instance never
            // exists with a missing value.
            m_device = device;
            m_dataStoreId = dataStoreId;
            m_dataStore = dataStore;
        }
    }
}

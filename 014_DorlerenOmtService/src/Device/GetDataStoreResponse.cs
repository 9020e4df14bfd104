/*
 * Immutable response pairing a device and a data store id with the store found for them.
 */
using System;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class GetDataStoreResponse
    {
        private readonly IDevice m_device;
        private readonly string m_dataStoreId;
        private readonly IDataStore m_dataStore;

        public IDevice Device => m_device;

        public string DataStoreId => m_dataStoreId;

        public IDataStore DataStore => m_dataStore;

        /// <summary>
        /// Checks run device, id, then store; a null device or store throws ArgumentNullException,
        /// and a null, empty or whitespace id throws ArgumentException without a parameter name.
        /// </summary>
        public GetDataStoreResponse(IDevice device, string dataStoreId, IDataStore dataStore)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (string.IsNullOrWhiteSpace(dataStoreId))
            {
                throw new ArgumentException("dataStoreId can not be empty");
            }

            if (dataStore == null)
            {
                throw new ArgumentNullException(nameof(dataStore));
            }

            m_device = device;
            m_dataStoreId = dataStoreId;
            m_dataStore = dataStore;
        }
    }
}

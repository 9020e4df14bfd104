/*
 * Immutable response holding a device, a data store id and an IDataStore. All three are checked in
 * the constructor, so no property is null afterwards.
 */
using System;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class SetDataStoreResponse
    {
        private readonly IDevice m_device;
        private readonly string m_dataStoreId;
        private readonly IDataStore m_dataStore;

        public IDevice Device
        {
            get { return m_device; }
        }

        public string DataStoreId
        {
            get { return m_dataStoreId; }
        }

        public IDataStore DataStore
        {
            get { return m_dataStore; }
        }

        /// <summary>
        /// Checks run in parameter order, so a null device together with a blank id raises the
        /// device ArgumentNullException first. A whitespace-only id is rejected like an empty one.
        /// </summary>
        public SetDataStoreResponse(IDevice device, string dataStoreId, IDataStore dataStore)
        {
            if (device == null)
                throw new ArgumentNullException("device");
            if (string.IsNullOrWhiteSpace(dataStoreId))
                throw new ArgumentException("dataStoreId can not be empty");
            if (dataStore == null)
                throw new ArgumentNullException("dataStore");

            m_device = device;
            m_dataStoreId = dataStoreId;
            m_dataStore = dataStore;
        }
    }
}

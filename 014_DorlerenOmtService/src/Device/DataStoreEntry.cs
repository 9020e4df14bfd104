/*
 * Immutable data-contract record tying a unit id and a data store id to an IDataStore. The private
 * fields are serialized rather than the properties, in the order UnitId, DataStoreId, DataStore.
 */
namespace Dorleren.Omt.Service.Device
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// KnownType lets the serializer accept a concrete DataStore held in the IDataStore field.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DataStore))]
    public class DataStoreEntry
    {
        [DataMember(Order = 0, Name = "UnitId")]
        private readonly uint m_unitId;

        [DataMember(Order = 1, Name = "DataStoreId")]
        private readonly string m_dataStoreId;

        [DataMember(Order = 2, Name = "DataStore")]
        private readonly IDataStore m_dataStore;

        public uint UnitId
        {
            get { return m_unitId; }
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
        /// Rejects a null, empty or whitespace-only id (so "  " fails) and a null store. Nothing
        /// checks unitId, so any value, zero included, is stored.
        /// </summary>
        public DataStoreEntry(uint unitId, string dataStoreId, IDataStore store)
        {
            if (string.IsNullOrWhiteSpace(dataStoreId))
                throw new ArgumentException("dataStoreId can not be empty");
            if (store == null)
                throw new ArgumentNullException("store");

            m_unitId = unitId;
            m_dataStoreId = dataStoreId;
            m_dataStore = store;
        }
    }
}

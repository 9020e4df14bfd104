/*
 * Immutable holder of a single IDataStore. The constructor refuses null, so the DataStore property
 * always returns a store.
 */
using System;

namespace Dorleren.Omt.Service.Device
{
    public class SetPerConnectionDataResponse
    {
        private readonly IDataStore m_dataStore;

        public IDataStore DataStore
        {
            get { return m_dataStore; }
        }

        public SetPerConnectionDataResponse(IDataStore dataStore)
        {
            if (dataStore == null)
                throw new ArgumentNullException("dataStore");

            m_dataStore = dataStore;
        }
    }
}

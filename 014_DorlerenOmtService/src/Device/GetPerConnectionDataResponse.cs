/*
 * Immutable response wrapping one IDataStore. A null store throws ArgumentNullException, so
 * DataStore is never null once the object is built.
 */
using System;

namespace Dorleren.Omt.Service.Device
{
    public class GetPerConnectionDataResponse
    {
        private readonly IDataStore m_dataStore;

        public IDataStore DataStore
        {
            get { return m_dataStore; }
        }

        public GetPerConnectionDataResponse(IDataStore dataStore)
        {
            if (dataStore == null)
                throw new ArgumentNullException("dataStore");

            m_dataStore = dataStore;
        }
    }
}

using System;

namespace Dorleren.Omt.Service.Device
{
    public class GetPerConnectionDataResponse
    {
        private readonly IDataStore m_dataStore;
        public IDataStore DataStore => m_dataStore;

        /// <summary>
        /// Rejects null, so DataStore is never null.
        /// </summary>
        public GetPerConnectionDataResponse(IDataStore dataStore)
        {
            if (dataStore == null)
            {
                throw new ArgumentNullException(nameof(dataStore));
            }

            m_dataStore = dataStore;
        }
    }
}

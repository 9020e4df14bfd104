/*
 * Response wrapping a required data store, which the constructor checks for null. KnownType lets
 * the serializer handle the DataStore class behind the interface-typed member.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
    [DataContract]
    [KnownType(typeof(DataStore))]
    public class GetPerConnectionDataResponse
    {
        [DataMember(Order = 0, Name = "DataStore")]
        private readonly IDataStore m_dataStore;
        public IDataStore DataStore => m_dataStore;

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

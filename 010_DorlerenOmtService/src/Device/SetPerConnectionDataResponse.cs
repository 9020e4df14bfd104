/*
 * Wraps a data store in a response that refuses null, so DataStore is always set after
 * construction. The serializer writes the private field as "DataStore", with DataStore registered
 * as the known concrete type.
 */
using Dorleren.Omt.Device.DataTypes;
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
  [DataContract]
  [KnownType(typeof(DataStore))]
  public  class SetPerConnectionDataResponse
    {
        [DataMember(Order = 0, Name = "DataStore")]
        private readonly IDataStore m_dataStore;

        public IDataStore DataStore { get { return m_dataStore; } }

        public SetPerConnectionDataResponse(IDataStore dataStore)
        {
            if (dataStore == null) { throw new ArgumentNullException("dataStore"); }
            m_dataStore = dataStore;
        }
    }
}

using System;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The response contract from the GetDataStore method in the DeviceService.
   /// </summary>
   [DataContract]
   [KnownType(typeof(DorlerenDevice))]
   [KnownType(typeof(DetailedDevice))]
   [KnownType(typeof(DataStore))]
   public class GetDataStoreResponse
   {
      [DataMember(Order = 0, Name = "Device")]
      private readonly IDevice m_device;
      [DataMember(Order = 1, Name = "DataStoreId")]
      private readonly string m_dataStoreId;
      [DataMember(Order = 2, Name = "DataStore")]
      private readonly IDataStore m_dataStore;

      /// <summary>Device object</summary>
      public IDevice Device
      {
         get { return m_device; }
      }

      /// <summary>Data store identifier</summary>
      public string DataStoreId
      {
         get { return m_dataStoreId; }
      }

      /// <summary>
      /// Gets the data from the data store.
      /// </summary>
      public IDataStore DataStore
      {
         get { return m_dataStore; }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="device"></param>
      /// <param name="dataStoreId"></param>
      /// <param name="dataStore"></param>
      public GetDataStoreResponse(IDevice device, string dataStoreId, IDataStore dataStore)
      {
         // All three values are required; a null, empty or whitespace id is rejected with
         // ArgumentException rather than ArgumentNullException.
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

         // The stored references are exposed unchanged, and the getters never return null after
         // construction.
         m_device = device;
         m_dataStoreId = dataStoreId;
         m_dataStore = dataStore;
      }
   }
}

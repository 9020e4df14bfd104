using System;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The response contract from the RemoveDataStore method in the DeviceService.
   /// </summary>
   public class RemoveDataStoreResponse
   {
      private readonly IDevice m_device;
      private readonly string m_dataStoreId;
      private readonly IDataStore m_dataStore;

      /// <summary> Device object</summary>
      public IDevice Device
      {
         get { return m_device; }
      }

      /// <summary> Data store identifier</summary>
      public string DataStoreId
      {
         get { return m_dataStoreId; }
      }

      /// <summary> Gets the data from the data store.</summary>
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
      public RemoveDataStoreResponse(IDevice device, string dataStoreId, IDataStore dataStore)
      {
         // Unlike GetDataStoreResponse, the data store may be null here, so DataStore can return
         // null.
         if (device == null)
         {
            throw new ArgumentNullException("device");
         }
         if (string.IsNullOrWhiteSpace(dataStoreId))
         {
            throw new ArgumentException("dataStoreId can not be empty");
         }

         // The references are stored as passed in, and the data store is not checked for null.
         m_device = device;
         m_dataStoreId = dataStoreId;
         m_dataStore = dataStore;
      }
   }
}

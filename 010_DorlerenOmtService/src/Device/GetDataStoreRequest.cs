using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for GetDataStore.
   /// </summary>
   public class GetDataStoreRequest
   {
      /// <summary>Device object</summary>
      public IDevice Device { get; set; }

      /// <summary>Data store identifier</summary>
      public string DataStoreId { get; set; }
   }
}

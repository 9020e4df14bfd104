using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for RemoveDataStore.
   /// </summary>
   public class RemoveDataStoreRequest
   {
      /// <summary> Device object</summary>
      public IDevice Device { get; set; }

      /// <summary> Data store identifier</summary>
      public string DataStoreId { get; set; }
   }
}

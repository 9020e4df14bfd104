using System;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The response from ReadDevice.
   /// </summary>
   [DataContract]
   [KnownType(typeof(DetailedDevice))]
   public class ReadDeviceResponse
   {
      [DataMember(Order = 0, Name = "Device")]
      private readonly IDetailedDevice m_device;

      // ReSharper disable once UnusedMember.Global
      /// <summary>The DetailedDevice which was found.</summary>
      public IDetailedDevice Device
      {
         get { return m_device; }
      }

      /// <summary>Constructor</summary>
      public ReadDeviceResponse(IDetailedDevice device)
      {
         // A read response must always carry a device; the getter never returns null.
         if (device == null)
         {
            throw new ArgumentNullException("device");
         }

         m_device = device;
      }
   }
}

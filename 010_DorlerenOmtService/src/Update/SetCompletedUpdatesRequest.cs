/*
 * Serializable request that carries one device, a set of update keys and a set of part numbers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// The KnownType entries let the data contract serializer handle the interface-typed Device and
    /// UpdateKeys when they hold these concrete types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Dorleren.Omt.Service.Device.DetailedDevice))]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(UpdateKey))]
    public class SetCompletedUpdatesRequest
    {
        [DataMember(Order = 0, Name = "Device")] public IDevice Device { get; set; }

        [DataMember(Order = 1, Name = "UpdateKeys")]
        public IEnumerable<IUpdateKey> UpdateKeys { get; set; }

        [DataMember(Order = 2, Name = "PartNumbers")]
        public IEnumerable<string> PartNumbers { get; set; }
    }
}

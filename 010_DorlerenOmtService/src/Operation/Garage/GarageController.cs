/*
 * Data contracts for garage content: a prepare request that lists collection, vehicle and voice
 * updates for a device, a response that reports what of each is installed, and a request to
 * install a single update. KnownType attributes name the concrete device and update classes, so
 * the serializer can write and read the members typed as interfaces.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Garage;

namespace Dorleren.Omt.Service.Operation.Garage
{
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    [KnownType(typeof(GarageUpdate))]
    public class PrepareGarageRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDevice Device { get; set; }
        /// <summary>
        /// The three lists follow Device in Order 1 to 3; changing an Order or Name value changes
        /// the serialized form.
        /// </summary>
        [DataMember(Order = 1, Name = "Collections")]
        public List<IGarageUpdate> Collections { get; set; }
        [DataMember(Order = 2, Name = "Vehicles")]
        public List<IGarageUpdate> Vehicles { get; set; }
        [DataMember(Order = 3, Name = "Voices")]
        public List<IGarageUpdate> Voices { get; set; }
    }

    [KnownType(typeof(UpdateKey))]
    [DataContract]
    public class PrepareGarageResponse
    {
        /// <summary>
        /// DataMember sits on the private readonly fields, so the serializer writes and reads them
        /// directly and needs no setters; KnownType(UpdateKey) covers the IUpdateKey elements.
        /// </summary>
        [DataMember(Order = 0, Name = "Collections")]
        private readonly List<IUpdateKey> m_collections;
        [DataMember(Order = 1, Name = "Vehicles")]
        private readonly List<IUpdateKey> m_vehicles;
        [DataMember(Order = 2, Name = "Voices")]
        private readonly List<IUpdateKey> m_voices;

        public IReadOnlyList<IUpdateKey> InstalledCollections => m_collections.AsReadOnly();
        public IReadOnlyList<IUpdateKey> InstalledVehicles => m_vehicles.AsReadOnly();
        public IReadOnlyList<IUpdateKey> InstalledVoices => m_voices.AsReadOnly();

        public PrepareGarageResponse(List<IUpdateKey> installedCollections, List<IUpdateKey> installedVehicles, List<IUpdateKey> installedVoices)
        {
            // Null arguments become empty lists, so the Installed properties never call AsReadOnly
            // on null when the object is built through this constructor; lists that are not null
            // are stored as passed.
            m_collections = installedCollections ?? new List<IUpdateKey>();
            m_vehicles = installedVehicles ?? new List<IUpdateKey>();
            m_voices = installedVoices ?? new List<IUpdateKey>();
        }
    }

    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    [KnownType(typeof(GarageUpdate))]
    public class InstallGarageRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDevice Device { get; set; }
        [DataMember(Order = 1, Name = "Update")]
        public IGarageUpdate Update { get; set; }
    }
}

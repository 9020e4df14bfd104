using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Garage;

namespace Dorleren.Omt.Service.Operation.Garage
{
    /// <summary>
    /// Collections, vehicles and voices are prepared together for a single device.
    /// </summary>
    public class PrepareGarageRequest
    {
        public IDevice Device { get; set; }
        public List<IGarageUpdate> Collections { get; set; }
        public List<IGarageUpdate> Vehicles { get; set; }
        public List<IGarageUpdate> Voices { get; set; }
    }

    /// <summary>
    /// KnownType lets UpdateKey instances be serialized where IUpdateKey is declared.
    /// </summary>
    [KnownType(typeof(UpdateKey))]
    public class PrepareGarageResponse
    {
        private readonly List<IUpdateKey> m_collections;
        private readonly List<IUpdateKey> m_vehicles;
        private readonly List<IUpdateKey> m_voices;

        public IReadOnlyList<IUpdateKey> InstalledCollections => m_collections.AsReadOnly();
        public IReadOnlyList<IUpdateKey> InstalledVehicles => m_vehicles.AsReadOnly();
        public IReadOnlyList<IUpdateKey> InstalledVoices => m_voices.AsReadOnly();

        /// <summary>
        /// Null lists become empty, but non-null lists are kept without a copy, so caller changes
        /// show through.
        /// </summary>
        public PrepareGarageResponse(List<IUpdateKey> installedCollections, List<IUpdateKey> installedVehicles, List<IUpdateKey> installedVoices)
        {
            m_collections = installedCollections ?? new List<IUpdateKey>();
            m_vehicles = installedVehicles ?? new List<IUpdateKey>();
            m_voices = installedVoices ?? new List<IUpdateKey>();
        }
    }

    public class InstallGarageRequest
    {
        public IDevice Device { get; set; }
        public IGarageUpdate Update { get; set; }
    }
}

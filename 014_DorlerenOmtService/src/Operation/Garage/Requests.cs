/*
 * Carry the inputs and result of garage operations: install takes one update, prepare takes
 * collection, vehicle and voice updates, and the prepare response lists installed update keys for
 * those three groups as read-only views.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Garage;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Garage
{
	public class InstallGarageRequest
	{
		public IDevice Device
		{
			get;
			set;
		}

		public IGarageUpdate Update
		{
			get;
			set;
		}
	}
	public class PrepareGarageRequest
	{
		public IDevice Device
		{
			get;
			set;
		}

		public List<IGarageUpdate> Collections
		{
			get;
			set;
		}

		public List<IGarageUpdate> Vehicles
		{
			get;
			set;
		}

		public List<IGarageUpdate> Voices
		{
			get;
			set;
		}
	}
	/// <summary>
	/// Registers UpdateKey so a data-contract serializer can handle the concrete type held behind
	/// the IUpdateKey elements.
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

		public PrepareGarageResponse(List<IUpdateKey> installedCollections, List<IUpdateKey> installedVehicles, List<IUpdateKey> installedVoices)
		{
			m_collections = (installedCollections ?? new List<IUpdateKey>());
			m_vehicles = (installedVehicles ?? new List<IUpdateKey>());
			m_voices = (installedVoices ?? new List<IUpdateKey>());
		}
	}
}

/*
 * Holds three lists of garage updates and a timestamp, and exposes each list as a read-only view.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Update.Garage
{
	public class GarageUpdateResponse
	{
		public GarageUpdateResponse(List<IGarageUpdate> collections, List<IGarageUpdate> vehicles, List<IGarageUpdate> voices, DateTime timeStamp)
		{
			// The caller's lists are kept, not copied, so later changes made through those
			// references show in the views; null becomes an empty list.
			m_collections = collections ?? new List<IGarageUpdate>();
			m_vehicles = vehicles ?? new List<IGarageUpdate>();
			m_voices = voices ?? new List<IGarageUpdate>();
			m_timeStamp = timeStamp;
		}

		public IList<IGarageUpdate> Collections
		{
			// The view is typed as IList, but any attempt to change it throws
			// NotSupportedException.
			get { return m_collections.AsReadOnly(); }
		}

		public IList<IGarageUpdate> Vehicles
		{
			get { return m_vehicles.AsReadOnly(); }
		}

		public IList<IGarageUpdate> Voices
		{
			get { return m_voices.AsReadOnly(); }
		}

		public DateTime TimeStamp
		{
			get { return m_timeStamp; }
		}

		private readonly List<IGarageUpdate> m_collections = new List<IGarageUpdate>();
		private readonly List<IGarageUpdate> m_vehicles = new List<IGarageUpdate>();
		private readonly List<IGarageUpdate> m_voices = new List<IGarageUpdate>();
		private readonly DateTime m_timeStamp;
	}
}

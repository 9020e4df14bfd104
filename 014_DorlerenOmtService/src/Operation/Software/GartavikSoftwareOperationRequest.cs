using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Software
{
	public class GartavikSoftwareOperationRequest : IOperationRequest
	{
		private readonly IDetailedDevice m_device;
		private readonly IReadOnlyList<ISoftwareUpdate> m_updates;
		private readonly IProgress<IOperationStatus> m_progress;
		private readonly bool m_failOnMissingDevice;
		private readonly bool m_isAutomatic;
		private readonly IEnumerable<DetailedMapUpdate> m_reinstalls;

		/// <summary>
		/// Device to update software on.
		/// </summary>
		public IDetailedDevice Device
		{
			get { return m_device; }
		}

		/// <summary>
		/// Software updates to apply.
		/// </summary>
		public IReadOnlyList<ISoftwareUpdate> Updates
		{
			get { return m_updates; }
		}

		/// <summary>
		/// Thread-safe object for updating operation status.
		/// </summary>
		public IProgress<IOperationStatus> Progress
		{
			get { return m_progress; }
		}

		/// <summary>
		/// Fail the operation if the device is disconnected during the update.
		/// </summary>
		public bool FailOnMissingDevice
		{
			get { return m_failOnMissingDevice; }
		}

		/// <summary>
		/// Signifies that the update request was generated automatically with no user intervention.
		/// </summary>
		public bool IsAutomatic
		{
			get { return m_isAutomatic; }
		}

		/// <summary>
		/// Maps to be removed and reinstalled as part of the update
		/// </summary>
		public IEnumerable<DetailedMapUpdate> Reinstalls
		{
			get { return m_reinstalls; }
		}

		/// <summary>
		/// Requires a non-null request and progress sink and at least one update; the device and
		/// reinstalls are taken without checks.
		/// </summary>
		public GartavikSoftwareOperationRequest(GartavikUpdateSoftwareRequest request, IProgress<IOperationStatus> progress)
		{
			if (request == null)
				throw new ArgumentNullException("request");

			if (progress == null)
				throw new ArgumentNullException("progress");

			// When Updates is null the right side dereferences null and throws; when not null it
			// is used as is.
			IList<ISoftwareUpdate> updates = request.Updates ?? request.Updates.ToList();
			if (!updates.Any())
				throw new ArgumentException("updates can not be empty");

			m_device = request.Device;
			// Copied into a read-only list so later changes to the caller's collection do not
			// affect this request.
			m_updates = updates.ToList().AsReadOnly();
			m_progress = progress;
			m_failOnMissingDevice = request.FailOnDisconnectedDevice;
			m_isAutomatic = request.IsAutomatic;
			// Stored as given, so a lazy sequence is evaluated when it is read, not here.
			m_reinstalls = request.Reinstalls;
		}
	}
}

/*
 * Captures the device from a SyncRequest, along with the progress sink and an optional
 * prerequisite task, for SyncTrueUpOperation. A null request throws. Progress and the task are
 * stored as given, even when null.
 */
using System;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation.Sync.TrueUp
{
	public class SyncTrueUpOperationRequest
	{
		public IDevice Device { get; }
		public IProgress<IOperationStatus> Progress { get; }
		public Task RequisiteTask { get; }

		public SyncTrueUpOperationRequest(SyncRequest request, IProgress<IOperationStatus> progress, Task requisiteTask)
		{
			if (request == null)
				throw new ArgumentNullException("request");

			Device = request.Device;
			Progress = progress;
			RequisiteTask = requisiteTask;
		}
	}
}

/*
 * Stages an operation can report; the explicit zero and the DefaultValue attribute both make None
 * the default.
 */
namespace Dorleren.Omt.Service.Operation.Progress
{
	using System.ComponentModel;

	[DefaultValue(Phase.None)]
	public enum Phase
	{
		None = 0,
		Preparing,
		Downloading,
		Building,
		Activating,
		Backup,
		Deleting,
		Copying,
		Uploading,
		Finalizing,
		WaitingForResource,
		WaitingForRequisiteOperations,
		WaitingForDeviceConnection,
	}
}

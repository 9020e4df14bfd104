/*
 * Software update outcome: Complete, or a confirmation or restart it needs.
 */
namespace Dorleren.Omt.Service.Operation.Software
{
	public enum UpdateSoftwareStatus
	{
		Complete,
		ConfirmActivityDelete,
		ConfirmGolfMapUpdate,
		ConfirmGolfLossOfRegion,
		DeviceRestartRequired
	}
}

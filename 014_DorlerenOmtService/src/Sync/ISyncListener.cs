/*
 * Receives a unit's sync start, numeric progress and completion, each tagged with its sync type.
 */
namespace Dorleren.Omt.Service.Sync
{
	public interface ISyncListener
	{
		void SyncStarted(uint unitId, SyncType syncType);

		void SyncProgress(uint unitId, SyncType syncType, double progress);

		void SyncComplete(uint unitId, SyncType syncType, SyncResult syncResult);
	}
}

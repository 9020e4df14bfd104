namespace Dorleren.Omt.Service.Sync
{
	using System.Collections.ObjectModel;
	using System.Threading.Tasks;
	using Device;
	using Operation;
	using Shared.Sync;

	public interface ISyncService
	{
		Task SetAutoSyncAsync(SyncDeviceRequest request);

		void Blackout(SyncBlackoutRequest request);

		Task<bool> InitAsync();

		/// <summary>
		/// Returns a collection of tokens, so a single compound request can start more than one
		/// operation.
		/// </summary>
		Task<ReadOnlyCollection<OperationToken>> StartSyncAsync(CompoundSyncRequest request);

		Task<GetSyncablesResponse> GetAutoSyncablesAsync(IDetailedDevice device, string locale);

		void Register(ISyncListener syncListener);

		void Unregister(ISyncListener syncListener);
	}
}

/*
 * Session-bound WCF contract for syncing. It sets auto-sync, applies blackouts, starts compound
 * syncs that return operation tokens, lists auto-syncables and registers listeners.
 */
namespace Dorleren.Omt.Service.Sync
{
	using System.Collections.ObjectModel;
	using System.Threading.Tasks;
	using System.ServiceModel;
	using Device;
	using Operation;
	using Shared.Sync;

	[ServiceContract(SessionMode = SessionMode.Required)]
	public interface ISyncService
	{
		[OperationContract]
		Task SetAutoSyncAsync(SyncDeviceRequest request);

		[OperationContract]
		void Blackout(SyncBlackoutRequest request);

		/// <summary>
		/// This is the only member without OperationContract, so it is not part of the contract
		/// that WCF clients see.
		/// </summary>
		Task<bool> InitAsync();

		[OperationContract]
		Task<ReadOnlyCollection<OperationToken>> StartSyncAsync(CompoundSyncRequest request);

		[OperationContract]
		Task<GetSyncablesResponse> GetAutoSyncablesAsync(IDetailedDevice device, string locale);

		[OperationContract]
		void Register(ISyncListener syncListener);

		[OperationContract]
		void Unregister(ISyncListener syncListener);
	}
}

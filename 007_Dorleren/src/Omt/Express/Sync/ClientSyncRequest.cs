/*
 * Carries what a client asks to sync: the device, whether the sync is automatic, and optional
 * software, IQ item and direct download sequences.
 */
namespace Dorleren.Omt.Express.Sync
{
	using System.Collections.Generic;
	using Dorleren.Omt.Express.Models;
	using Dorleren.Omt.Service.Operation.Sync;
	using Dorleren.Omt.Service.Update.ConnectIq;
	using Dorleren.Omt.Service.Update.Software;

	public class ClientSyncRequest
	{
		public IClientDevice Device { get; set; }
		public bool IsAutomatic { get; set; }
		public IEnumerable<ISoftwareUpdate> Software { get; set; }
		public IEnumerable<IIqItem> IqItems { get; set; }
		public IEnumerable<DirectSyncDownload> DirectSyncs { get; set; }
	}
}

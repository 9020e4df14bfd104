/*
 * Holds the software updates, IQ items and direct downloads available for sync as read-only lists.
 */
using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Shared.Sync
{
    public class GetSyncablesResponse
    {
        private readonly IReadOnlyList<ISoftwareUpdate> m_softwares;
        private readonly IReadOnlyList<IIqItem> m_iqItems;
        private readonly IReadOnlyList<DirectSyncDownload> m_directSyncs;

        public IReadOnlyList<ISoftwareUpdate> Softwares => m_softwares;

        public IReadOnlyList<IIqItem> IqItems => m_iqItems;

        public IReadOnlyList<DirectSyncDownload> DirectSyncs => m_directSyncs;

        public GetSyncablesResponse(IEnumerable<ISoftwareUpdate> softwares, IEnumerable<IIqItem> iqItems, IEnumerable<DirectSyncDownload> directSyncs)
        {
            // A null argument becomes an empty list, so none of the properties is ever null.
            softwares = softwares ?? Enumerable.Empty<ISoftwareUpdate>();
            iqItems = iqItems ?? Enumerable.Empty<IIqItem>();
            directSyncs = directSyncs ?? Enumerable.Empty<DirectSyncDownload>();

            // ToList copies each sequence, so later changes to the caller's collections don't show
            // here, and AsReadOnly stops callers from changing the copies.
            m_softwares = softwares.ToList().AsReadOnly();
            m_iqItems = iqItems.ToList().AsReadOnly();
            m_directSyncs = directSyncs.ToList().AsReadOnly();
        }
    }
}

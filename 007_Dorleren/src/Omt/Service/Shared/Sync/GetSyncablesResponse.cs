using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Software;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Shared.Sync
{
    /// <summary>
    /// Response to the GetSyncables synchronization method.
    /// </summary>
    public class GetSyncablesResponse
    {
        private readonly IReadOnlyList<ISoftwareUpdate> m_softwares;
        private readonly IReadOnlyList<IIqItem> m_iqItems;
        private readonly IReadOnlyList<DirectSyncDownload> m_directSyncs;

        /// <summary>
        /// Gets the <see cref="ISoftwareUpdate"/>s that are eligible for synchronization.
        /// </summary>
        public IReadOnlyList<ISoftwareUpdate> Softwares => m_softwares;

        /// <summary>
        /// Gets the <see cref="IIqItem"/>s that are eligible for synchronization.
        /// </summary>
        public IReadOnlyList<IIqItem> IqItems => m_iqItems;

        /// <summary>
        /// Gets the <see cref="DirectSyncDownload"/>s that are eligible for synchronization.
        /// </summary>
        public IReadOnlyList<DirectSyncDownload> DirectSyncs => m_directSyncs;

        /// <summary>
        /// Creates a new <see cref="GetSyncablesResponse"/>.
        /// </summary>
        public GetSyncablesResponse(IEnumerable<ISoftwareUpdate> softwares, IEnumerable<IIqItem> iqItems, IEnumerable<DirectSyncDownload> directSyncs)
        {
            // Null arguments become empty sequences, so the three properties are never null and
            // callers can enumerate them without checks.
            softwares = softwares ?? Enumerable.Empty<ISoftwareUpdate>();
            iqItems = iqItems ?? Enumerable.Empty<IIqItem>();
            directSyncs = directSyncs ?? Enumerable.Empty<DirectSyncDownload>();

            // The inputs are copied into new lists, so later changes to the caller's collections
            // do not show through this response.
            m_softwares = softwares.ToList().AsReadOnly();
            m_iqItems = iqItems.ToList().AsReadOnly();
            m_directSyncs = directSyncs.ToList().AsReadOnly();
        }
    }
}

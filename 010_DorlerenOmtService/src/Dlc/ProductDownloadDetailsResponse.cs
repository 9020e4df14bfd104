using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Service.Dlc.SafetyCamera;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents a response of downloads for a given request
    /// </summary>
    public class ProductDownloadDetailsResponse
    {
        private readonly List<SafetyCameraUpdate> m_safetyCameraUpdates;
        private readonly List<FirstPartyDlcDownloadDetails> m_dlcUpdates;

        /// <summary>
        /// The safety camera updates returned for the part number
        /// </summary>
        public IReadOnlyList<SafetyCameraUpdate> SafetyCameraUpdates
        {
            get { return m_safetyCameraUpdates.AsReadOnly(); }
        }

        /// <summary>
        /// The DLC Updates returned for the part number
        /// </summary>
        public IReadOnlyList<FirstPartyDlcDownloadDetails> DlcUpdates
        {
            get { return m_dlcUpdates.AsReadOnly(); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductDownloadDetailsResponse(IEnumerable<SafetyCameraUpdate> safetyCamUpdates, IEnumerable<FirstPartyDlcDownloadDetails> dlcUpdates)
        {
            // A null input becomes an empty list, so the properties never return null.
            m_safetyCameraUpdates = safetyCamUpdates
                ?.ToList()
                ?? Enumerable.Empty<SafetyCameraUpdate>().ToList();
            // The inputs are copied, so later changes to the caller's sequences are not seen here.
            m_dlcUpdates = dlcUpdates
                ?.ToList()
                ?? Enumerable.Empty<FirstPartyDlcDownloadDetails>().ToList();
        }
    }
}

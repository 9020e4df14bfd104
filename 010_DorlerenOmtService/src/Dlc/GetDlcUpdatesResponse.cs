using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Service.Dlc.SafetyCamera;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents a response of DLC updates for a given request
    /// </summary>
    public class GetDlcUpdatesResponse
    {
        private readonly List<SafetyCameraUpdate> m_safetyCameraUpdates;
        private readonly List<DlcUpdate> m_dlcUpdates;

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
        public IReadOnlyList<DlcUpdate> DlcUpdates
        {
            get { return m_dlcUpdates.AsReadOnly(); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetDlcUpdatesResponse(IEnumerable<SafetyCameraUpdate> safetyCamUpdates, IEnumerable<DlcUpdate> dlcUpdates)
        {
            // A null input becomes an empty list, so the properties never return null and callers
            // need no null checks.
            m_safetyCameraUpdates = safetyCamUpdates
                ?.ToList()
                ?? Enumerable.Empty<SafetyCameraUpdate>().ToList();
            m_dlcUpdates = dlcUpdates
                ?.ToList()
                ?? Enumerable.Empty<DlcUpdate>().ToList();
        }
    }
}

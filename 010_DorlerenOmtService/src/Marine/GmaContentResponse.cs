/*
 * Pairs the GMA content that was returned with the GMA identifiers that failed, and exposes both
 * as read-only views.
 */
using System.Collections.Generic;
using Networking.Omt.Dto.MarineChartService;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Response containing the gma content and any faults.
    /// </summary>
    public class GmaContentResponse
    {
        private readonly List<GmaContent> m_gmaContents;
        private readonly List<string> m_failedGmas;

        public IReadOnlyList<GmaContent> GmaContents
        {
            get { return m_gmaContents.AsReadOnly(); }
        }

        public IReadOnlyList<string> FailedGmas
        {
            get { return m_failedGmas.AsReadOnly(); }
        }

        public GmaContentResponse(List<GmaContent> gmaContents, List<string> failedGmas)
        {
            // The given lists are stored, not copied, so a caller that keeps and later changes
            // them changes what both properties report; null becomes an empty list.
            m_gmaContents =  gmaContents ?? new List<GmaContent>();
            m_failedGmas = failedGmas ?? new List<string>();
        }
    }
}

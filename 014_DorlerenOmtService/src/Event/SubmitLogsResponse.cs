/*
 * Immutable answer saying whether any logs are waiting to be submitted.
 */
using System;

namespace Dorleren.Omt.Service.Event
{
    public class SubmitLogsResponse
    {
        private readonly bool m_hasLogsToSubmit;
        public bool HasLogsToSubmit => m_hasLogsToSubmit;

        public SubmitLogsResponse(Boolean hasLogsToSubmit)
        {
            m_hasLogsToSubmit = hasLogsToSubmit;
        }
    }
}

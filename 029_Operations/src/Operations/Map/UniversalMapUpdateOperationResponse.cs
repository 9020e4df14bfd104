/*
 * Holds the result of a universal map update, with requested maps split into successful and failed
 * lists; the constructor is internal, so only this assembly creates it.
 */
using System.Collections.Generic;

namespace Operations.Map
{
    public class UniversalMapUpdateOperationResponse
    {
        internal UniversalMapUpdateOperationResponse(List<UniversalMapRequest> successfulMaps,
            List<UniversalMapRequest> failedMaps)
        {
            SuccessfulMaps = successfulMaps;
            FailedMaps = failedMaps;
        }

        public List<UniversalMapRequest> SuccessfulMaps { get; }

        public List<UniversalMapRequest> FailedMaps { get; }
    }
}

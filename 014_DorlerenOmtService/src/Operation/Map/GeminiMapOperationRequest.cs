/*
 * Builds the operation-level request for a Gemini map update from a caller's request, adding a
 * progress sink and a set of preceding operation tokens. The constructor reads Device and
 * MapUpdate from the given request once and rejects only a null request. Progress and preceding
 * operations are stored exactly as passed, null included. Every property is get-only, so the
 * request is fixed after construction.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Map.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiMapOperationRequest : IUpdateGeminiMapRequest, IOperationRequest
    {
        public IDetailedDevice Device { get; }
        public GeminiMapUpdate MapUpdate { get; }
        public IProgress<IOperationStatus> Progress { get; }
        public IEnumerable<OperationToken> PrecedingOperations { get; }


        /// <exception cref="ArgumentNullException">Thrown if any of the required parameters are null</exception>
        public GeminiMapOperationRequest(IUpdateGeminiMapRequest geminiMapRequest,
            IProgress<IOperationStatus> progress, IEnumerable<OperationToken> precedingOperations)
        {
            if (geminiMapRequest == null)
            {
                throw new ArgumentNullException(nameof(geminiMapRequest));
            }

            Device = geminiMapRequest.Device;
            MapUpdate = geminiMapRequest.MapUpdate;
            Progress = progress;
            PrecedingOperations = precedingOperations;
        }
    }
}

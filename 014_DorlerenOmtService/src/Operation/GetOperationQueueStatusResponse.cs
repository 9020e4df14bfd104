/*
 * Captures the tokens of running operations into a private list at construction and exposes them
 * as an enumerable.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Operation {
    public class GetOperationQueueStatusResponse {
        private readonly List<OperationToken> m_runningOperations;

        public IEnumerable<OperationToken> RunningOperations => m_runningOperations;

        public GetOperationQueueStatusResponse(IEnumerable<OperationToken> runningOperations)
        {
            // The input is not null-checked, so a null argument makes ToList throw
            // ArgumentNullException.
            m_runningOperations = runningOperations.ToList();
        }
    }
}

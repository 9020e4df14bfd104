/*
 * Wraps a list of operation statuses behind a read-only view.
 */
using Dorleren.Omt.Util.Progress;
using System.Collections.Generic;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Operation {
    public class GetOperationStatusesResponse {
        public IReadOnlyList<IOperationStatus> OperationStatuses => m_operationStatuses.AsReadOnly();

        private readonly List<IOperationStatus> m_operationStatuses;

        public GetOperationStatusesResponse( List<IOperationStatus> operationStatuses ) {
            // The caller's list is kept by reference rather than copied, so later changes to it
            // show through OperationStatuses; null becomes an empty list.
            m_operationStatuses = operationStatuses ?? new List<IOperationStatus>();
        }
    }
}

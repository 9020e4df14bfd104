/*
 * Holds a snapshot of operation statuses, copied into a private list when constructed and exposed
 * only through a read-only view.
 */
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Operation {
    public class GetAllOperationStatusesResponse {
        public IReadOnlyCollection<IOperationStatus> Statuses => m_statuses.AsReadOnly();

        private readonly List<IOperationStatus> m_statuses;

        public GetAllOperationStatusesResponse(IEnumerable<IOperationStatus> statuses)
        {
            // A null input becomes an empty sequence, so ToList never sees null and Statuses is
            // never null.
            var ops = statuses ?? Enumerable.Empty<IOperationStatus>();
            m_statuses = ops.ToList();
        
        }
    }
}

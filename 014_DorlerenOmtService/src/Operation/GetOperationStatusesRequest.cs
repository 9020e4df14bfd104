/*
 * Request object carrying a token list; Tokens starts null until it is set.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation {
    public class GetOperationStatusesRequest {
        public List<OperationToken> Tokens { get; set; }
    }
}

/*
 * Holds a list of operation tokens; the parameterless constructor leaves Tokens null, and the
 * one-token constructor wraps that token in a new list.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation {
    public class AcknowledgeRequest {
        public List<OperationToken> Tokens { get; set; }

        public AcknowledgeRequest() { }

        public AcknowledgeRequest( OperationToken token ) {
            Tokens = new List<OperationToken>() {token};
        }
    }
}

/*
 * Exception type that carries only a message, with no inner exception.
 */
using System;

namespace Dorleren.Omt.Service.Operation {
    public class InvalidServerDataException : Exception {
        public InvalidServerDataException( string message ) : base( message ) { }
    }
}

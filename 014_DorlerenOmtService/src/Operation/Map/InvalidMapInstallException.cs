/*
 * Exception raised when a map install cannot be planned, such as when the projector finds no
 * location for the map; it adds nothing beyond the standard constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class InvalidMapInstallException : Exception
    {
        public InvalidMapInstallException(string message)
            : base(message)
        {
        }

        public InvalidMapInstallException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected InvalidMapInstallException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

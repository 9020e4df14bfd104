/*
 * Exception type with four constructors, each only passing its arguments on to the Exception base
 * class.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Services.XmlHacksAsAService.Dto.Exceptions
{
    public class MassStorageModeNotFoundException : Exception
    {
        public MassStorageModeNotFoundException()
        {
        }

        public MassStorageModeNotFoundException(string message) : base(message)
        {
        }

        public MassStorageModeNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, the constructor form that .NET runtime
        /// serialization calls when deserializing an exception.
        /// </summary>
        public MassStorageModeNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

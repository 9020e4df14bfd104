/*
 * An exception carrying a type string and a separate custom server message alongside the base
 * Message. Both values are read-only after construction.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class CustomServerErrorException : Exception
    {
        public string Type { get; }

        public string CustomServerMessage { get; }

        /// <summary>
        /// The parameterless form passes empty strings for the type, the base message and the
        /// custom message.
        /// </summary>
        public CustomServerErrorException() : this(string.Empty, string.Empty, string.Empty) { }

        public CustomServerErrorException(string exceptionType, string exceptionMessage, string customMessage) : base(exceptionMessage)
        {
            Type = exceptionType;
            CustomServerMessage = customMessage;
        }
    }
}

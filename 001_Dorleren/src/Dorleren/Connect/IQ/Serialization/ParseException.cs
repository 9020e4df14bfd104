using System;

namespace Dorleren.Connect.IQ.Serialization
{
    /// <summary>
    /// Thrown when an object can't be turned into the serialized form.
    /// </summary>
    public class ParseException : Exception
    {
        public ParseException(string message) : base(message)
        {
        }
    }
}

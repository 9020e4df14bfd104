using System;
using System.IO;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Indicates that a path argument contains an illegal character.
    /// </summary>
    public class IllegalCharacterInPathException : IOException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IllegalCharacterInPathException"/> class
        /// with the specified message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="cause">The exception that is the cause of the current exception, or a null reference 
        /// if no inner exception is specified.</param>
        public IllegalCharacterInPathException(string message, Exception cause)
            : base(message, cause)
        {
        }
    }
}

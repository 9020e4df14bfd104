using System;
using System.IO;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Indicates a connection failure caused by ANT interaction.
    /// </summary>
    public class AntConnectionFailedException : IOException
    {
        /// <summary>
        /// Initializes a new Instance of the <see cref="AntConnectionFailedException"/> class.
        /// </summary>
        public AntConnectionFailedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntConnectionFailedException"/> class
        /// with the specified message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public AntConnectionFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntConnectionFailedException"/> class
        /// with the specified message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference 
        /// if no inner exception is specified.</param>
        public AntConnectionFailedException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

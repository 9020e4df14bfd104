using System;
using System.IO;

namespace DeviceManagement
{
    /// <summary>
    /// IO exception thrown when unable to pair with or authenticate device
    /// </summary>
    public class AuthIOException : IOException
    {
        /// <summary>
        /// Creates a new instance of the AuthIoException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="unitId"></param>
        public AuthIOException(string message, uint unitId) : base(message)
        {
            // UnitId identifies which device failed, so callers can retry or clear the pairing for
            // that device.
            UnitId = unitId;
        }

        /// <summary>
        /// Creates a new instance of the AuthIoException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="unitId"></param>
        /// <param name="innerException"></param>
        public AuthIOException(string message, uint unitId, Exception innerException) : base(message, innerException)
        {
            // Keeps the underlying cause while still tagging the device.
            UnitId = unitId;
        }

        /// <summary>
        /// Device that the exception is related to
        /// </summary>
        public uint UnitId { get; }
    }
}

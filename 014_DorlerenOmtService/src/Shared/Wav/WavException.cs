/*
 * Exception for WAV validation failures that carries a Reason code, kept across .NET serialization
 * through GetObjectData and the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Shared.Wav
{
    public class WavException : Exception
    {
        public enum Reason
        {
            Unknown = 0x00,
            FileTooLarge = 0x01,
            InvalidFileType = 0x02,
            InvalidFileFormat = 0x03,
        }

        /// <summary>
        /// Unknown unless the constructor that takes a Reason is used.
        /// </summary>
        private readonly Reason m_errorReason;
        public Reason ErrorReason => m_errorReason;

        public WavException()
        {
            m_errorReason = Reason.Unknown;
        }

        public WavException(string message)
            : base(message)
        {
            m_errorReason = Reason.Unknown;
        }

        public WavException(string message, Exception inner)
            : base(message, inner)
        {
            m_errorReason = Reason.Unknown;
        }

        public WavException(Reason error, string message)
            : base(message)
        {
            m_errorReason = error;
        }

        public WavException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one written in GetObjectData, or GetValue throws during
            // deserialization.
            m_errorReason = (Reason)info.GetValue("ErrorReason", typeof(Reason));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stores the reason under the key the serialization constructor reads back; the base
            // call then adds the message and the other exception data.
            info.AddValue("ErrorReason", m_errorReason, typeof(Reason));
            base.GetObjectData(info, context);
        }
    }
}

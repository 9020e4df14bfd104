/*
 * An exception with a message and an optional payload size and disk capacity, both defaulting to
 * null. WriteAudioOperation throws it with only the message.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class NotEnoughSpaceException : Exception
    {
        public NotEnoughSpaceException(string message, long? payloadSize = null, long? diskCapacity = null)
            : base(message)
        {
            PayloadSize = payloadSize;
            DiskCapacity = diskCapacity;
        }

        public long? PayloadSize { get; }

        public long? DiskCapacity { get; }
    }
}

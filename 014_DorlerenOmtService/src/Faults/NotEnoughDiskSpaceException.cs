/*
 * An exception with a message, the required free space and an optional disk capacity. The required
 * amount is always set, while the capacity may be null.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class NotEnoughDiskSpaceException : Exception
    {
        public NotEnoughDiskSpaceException(string message, long requiredFreeDiskSpace, long? diskCapacity)
            : base(message)
        {
            RequiredFreeDiskSpace = requiredFreeDiskSpace;
            DiskCapacity = diskCapacity;
        }

        public long RequiredFreeDiskSpace { get; }

        public long? DiskCapacity { get; }
    }
}

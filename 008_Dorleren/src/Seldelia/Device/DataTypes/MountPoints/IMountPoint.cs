/*
 * Defines a mount point with a unit id, a mount type, a connection state and a connection time.
 * Equality can be relaxed with MountPointComparison flags.
 */
using System;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    public interface IMountPoint : IEquatable<IMountPoint>
    {
        uint UnitId { get; }

        MountType MountType { get; }

        bool IsConnected { get; }

        DateTime ConnectionTime { get; }

        IMountPoint AsDisconnected();

        bool Equals(IMountPoint value, MountPointComparison comparison);
    }

    [Flags]
    public enum MountPointComparison
    {
        /// <summary>
        /// Default (0) sets no ignore bits, and setting both flags together gives 3.
        /// </summary>
        Default                 = 0,
        IgnoreConnectionTime    = 1 << 0,
        IgnoreConnectionStatus  = 1 << 1
    }
}

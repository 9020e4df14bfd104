/*
 * Contract for a device's connection endpoint: state, a disconnected copy, and equality with
 * optional relaxations.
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
}

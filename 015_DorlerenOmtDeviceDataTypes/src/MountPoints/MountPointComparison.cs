/*
 * Flags that let mount point equality skip connection time, status, or both.
 */
using System;

namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    [Flags]
    public enum MountPointComparison
    {
        Default = 0,
        IgnoreConnectionTime = 1,
        IgnoreConnectionStatus = 2
    }
}

/*
 * Builds a device agent for a given mount point.
 */
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.IO
{
    public interface IDeviceAgentFactory
    {
        IDeviceAgent CreateDeviceAgent(IMountPoint mountPoint);
    }
}

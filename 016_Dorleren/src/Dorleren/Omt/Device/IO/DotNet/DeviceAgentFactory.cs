using System;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO.DotNet.MassStorage;

namespace Dorleren.Omt.Device.IO.DotNet
{
    /// <summary>
    /// Builds the .NET device agent that serves a mount point's kind of connection.
    /// </summary>
    public class DeviceAgentFactory : IDeviceAgentFactory
    {
        public IDeviceAgent CreateDeviceAgent(IMountPoint mountPoint)
        {
            switch (mountPoint)
            {
                case MassStorageMountPoint massStorage:
                    return new MassStorageDeviceAgent(massStorage);
                case UnreferencedVolumeMountPoint unreferencedVolume:
                    return new UnreferencedVolumeDeviceAgent(unreferencedVolume);
                default:
                    throw new NotSupportedException(string.Format("No device agent serves {0} mount points.", mountPoint.MountType));
            }
        }
    }
}

/*
 * Picks a device agent from the runtime type of the mount point. The ANT manager given at
 * construction is passed on to ANT-FS agents. A kind of mount point that matches no case ends in
 * NotSupportedException.
 */
using System;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO.DotNet.Ant;
using Dorleren.Omt.Device.IO.DotNet.MassStorage;

namespace Dorleren.Omt.Device.IO.DotNet
{
    /// <summary>
    /// Builds the .NET device agent that serves a mount point's kind of connection.
    /// </summary>
    public class DeviceAgentFactory : IDeviceAgentFactory
    {
        private readonly AntManager m_antManager;

        /// <summary>
        /// Without an ANT manager, ANT-FS mount points get no agent.
        /// </summary>
        public DeviceAgentFactory(AntManager antManager = null)
        {
            m_antManager = antManager;
        }

        public IDeviceAgent CreateDeviceAgent(IMountPoint mountPoint)
        {
            switch (mountPoint)
            {
                case MassStorageMountPoint massStorage:
                    return new MassStorageDeviceAgent(massStorage);
                case UnreferencedVolumeMountPoint unreferencedVolume:
                    return new UnreferencedVolumeDeviceAgent(unreferencedVolume);
                // Without a manager this case is skipped, and the mount point goes on to the later
                // cases.
                case AntFSMountPoint antFs when m_antManager != null:
                    return new AntFSDeviceAgent(antFs, m_antManager);
                case DeviceManagementMountPoint deviceManagement:
                    return new DeviceManagementDeviceAgent(deviceManagement);
                default:
                    // A null mount point also lands here, where reading MountType throws
                    // NullReferenceException.
                    throw new NotSupportedException(string.Format("No device agent serves {0} mount points.", mountPoint.MountType));
            }
        }
    }
}

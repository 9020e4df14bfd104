namespace Dorleren.Omt.Device.IO.DotNet.Ant
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using global::ANT_Managed_Library.ANTFS;

    /// <summary>
    /// The pass keys of paired ANT devices, one file per device under the given folder.
    /// </summary>
    internal class AntPassKeys
    {
        private readonly string m_path;
        private readonly object m_lock = new object();

        public AntPassKeys(string path)
        {
            m_path = path;
        }

        public bool ContainsPassKey(uint deviceId)
        {
            lock (m_lock)
            {
                return File.Exists(GetPath(deviceId));
            }
        }

        /// <summary>
        /// Null when the device has no stored key.
        /// </summary>
        public byte[] GetPassKey(uint deviceId)
        {
            lock (m_lock)
            {
                string path = GetPath(deviceId);
                return File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
        }

        public void SetPassKey(uint deviceId, ref byte[] passKey)
        {
            lock (m_lock)
            {
                Directory.CreateDirectory(m_path);
                File.WriteAllBytes(GetPath(deviceId), passKey);
            }
        }

        public void ClearPassKey(uint deviceId)
        {
            lock (m_lock)
            {
                File.Delete(GetPath(deviceId));
            }
        }

        private string GetPath(uint deviceId)
        {
            return Path.Combine(m_path, deviceId + ".key");
        }
    }

    /// <summary>
    /// A device to search for: a zero id, manufacturer or type matches any, since its mask is clear.
    /// </summary>
    internal class SearchDevice
    {
        public SearchDevice(uint deviceID, ushort manufacturerID = 0, ushort deviceType = 0, bool searchForNewData = false)
        {
            var deviceParams = new ANTFS_DeviceParameters { DeviceID = deviceID, ManufacturerID = manufacturerID, DeviceType = deviceType };
            var deviceMask = new ANTFS_DeviceParameters
            {
                DeviceID = deviceID != 0 ? uint.MaxValue : 0,
                ManufacturerID = manufacturerID != 0 ? ushort.MaxValue : (ushort)0,
                DeviceType = deviceType != 0 ? ushort.MaxValue : (ushort)0
            };
            if (searchForNewData)
            {
                deviceParams.SetDataAvailableBit(true);
                deviceMask.SetDataAvailableBit(true);
            }
            DeviceParams = deviceParams;
            DeviceMask = deviceMask;
        }

        public ANTFS_DeviceParameters DeviceParams { get; }

        public ANTFS_DeviceParameters DeviceMask { get; }
    }

    internal static class AntDirectoryExtensions
    {
        /// <summary>
        /// The indexes of the directory's files that match.
        /// </summary>
        public static IEnumerable<ushort> GetIndexes(this ANTFS_Directory directory, System.Func<ANTFS_Directory.Entry, bool> match)
        {
            return directory.dirFiles.Values.Where(match).Select(x => x.FileIndex).ToList();
        }
    }
}

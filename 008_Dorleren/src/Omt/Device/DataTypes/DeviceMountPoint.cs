/*
 * DeviceMountPoint describes one way of reaching a device: a storage type, a value (a path, a
 * device ID string or a device identifier) and an optional volume GUID. Code outside subclasses
 * creates instances through static factories that reject empty or null input. Each construction
 * takes the next number from a static counter, under a lock, as its Id. Equality and hashing use
 * type, value and volume GUID but ignore Id. Extension methods group storage types into the ANT
 * and RenbeDex families.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Represents a way to connect to a device: mass storage, MTP, Dorleren mode, etc.
    /// </summary>
    [DataContract]
    [KnownType(typeof(string))] // value for some mount points
    [KnownType(typeof(DeviceIdentifier))] // value for some mount points
    public class DeviceMountPoint : IEquatable<DeviceMountPoint>
    {
        #region members and properties
        [DataMember]
        public StorageType DeviceStorageType { get; private set; }

        /// <summary>
        /// Holds a string for mass storage, portable device, RenbeDex USB and unmounted points, and
        /// an IDeviceIdentifier for AntFS and RenbeDexAnt points; the KnownType attributes let the
        /// serializer handle this object-typed member.
        /// </summary>
        [DataMember]
        public object Value { get; private set; }

        /// <summary>
        /// Not part of equality, so two equal mount points still carry different Ids.
        /// </summary>
        [DataMember]
        public int Id { get; private set; }

        [DataMember]
        public string VolumeGuid { get; private set; }

        public enum StorageType
        {
            /// <summary>
            /// Listed first, so it is the enum's zero value.
            /// </summary>
            Unknown, // default

            MassStorage,
            PortableDevice,
            RenbeDexUsb,
            RenbeDexAnt,
            AntFS,
            UnmountedButAttached
        }
        #endregion

        #region factories
        public static DeviceMountPoint CreateMassStorageMountPoint(string path, string volumeGuid)
        {
            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentException("path can not be empty");
            // The volume GUID is not checked here and may be null.
            return new DeviceMountPoint {DeviceStorageType = StorageType.MassStorage, Value = path, VolumeGuid = volumeGuid};
        }

        public static DeviceMountPoint CreatePortableDeviceMountPoint(string deviceID)
        {
            if (string.IsNullOrWhiteSpace(deviceID))
                throw new ArgumentException("device ID can not be empty");
            return new DeviceMountPoint {DeviceStorageType = StorageType.PortableDevice, Value = deviceID};
        }

        public static DeviceMountPoint CreateRenbeDexUsbDeviceMountPoint(string devicePath)
        {
            if (string.IsNullOrWhiteSpace(devicePath))
                throw new ArgumentException("device Path can not be empty");
            return new DeviceMountPoint {DeviceStorageType = StorageType.RenbeDexUsb, Value = devicePath};
        }

        public static DeviceMountPoint CreateAntFSMountPoint(IDeviceIdentifier identifier)
        {
            if (identifier == null)
                throw new ArgumentNullException("identifier");
            return new DeviceMountPoint {DeviceStorageType = StorageType.AntFS, Value = identifier};
        }


        public static DeviceMountPoint CreateAntRenbeDexMountPoint(IDeviceIdentifier identifier)
        {
            if(identifier == null)
                throw new ArgumentNullException("identifier");
            return new DeviceMountPoint { DeviceStorageType = StorageType.RenbeDexAnt, Value = identifier };
        }

        public static DeviceMountPoint CreateUnmountedDeviceMountPoint(string volumeGuid)
        {
            if(string.IsNullOrWhiteSpace(volumeGuid))
                throw new ArgumentException("volume GUID can not be empty");
            // Every unmounted point gets the same fixed Value, so two of them are equal only when
            // their GUIDs match.
            return new DeviceMountPoint { DeviceStorageType = StorageType.UnmountedButAttached, Value = "Unmounted Volume", VolumeGuid = volumeGuid};
        }
        #endregion

        #region construction, equality & hashing

        protected DeviceMountPoint()
        {
            lock(s_lock)
            {
                // Post-increment, so the first instance gets 0 and the next gets 1. The lock stops
                // two threads constructing at once from reading the same count.
                Id = s_mountPointCreationCount++; 
            }
        }

        private static readonly object s_lock = new object();

        private static int s_mountPointCreationCount;

        public bool Equals(DeviceMountPoint other)
        {
            if (other == null)
                return false;

            if (DeviceStorageType != other.DeviceStorageType)
                return false;

            // Uses Value's own Equals, so string values compare case-sensitively, unlike
            // VolumeGuid below.
            if (!Value.Equals(other.Value))
                return false;

            // Two null GUIDs compare as equal, while null against any non-null GUID does not.
            if (string.Compare(VolumeGuid,other.VolumeGuid, StringComparison.OrdinalIgnoreCase) != 0)
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceMountPoint);
        }

        public override int GetHashCode()
        {
            // VolumeGuid is hashed with the same case-insensitive comparer that Equals uses, so
            // "ABC" and "abc" give the same hash, as equal objects must.
            return 31 * DeviceStorageType.GetHashCode() + Value.GetHashCode() 
                + (VolumeGuid != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(VolumeGuid) : 0);
        }
        #endregion
    }

    public static class DeviceMountPointExtensions
    {
        /// <summary>
        /// RenbeDexAnt counts as both ANT and Dorleren mode.
        /// </summary>
        public static bool IsAnt(this DeviceMountPoint mp)
        {
            return
                mp.DeviceStorageType == DeviceMountPoint.StorageType.AntFS ||
                mp.DeviceStorageType == DeviceMountPoint.StorageType.RenbeDexAnt;
        }

        public static bool IsRenbeDex(this DeviceMountPoint mp)
        {
            // RenbeDexAnt appears in both this check and IsAnt, so such a point answers true to
            // both.
            return
                mp.DeviceStorageType == DeviceMountPoint.StorageType.RenbeDexAnt ||
                mp.DeviceStorageType == DeviceMountPoint.StorageType.RenbeDexUsb;
        }
    }


}

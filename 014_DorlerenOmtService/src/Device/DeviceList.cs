/*
 * Keeps named device lists in one file, stored as pairs of list id and devices. Each call reads
 * the file and, where needed, rewrites it in full through the serialization helper, all under one
 * per-instance lock. Stored entries are DorlerenDevice copies of the passed devices, matched only
 * by UnitID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Shared.IO;
using NLog;
using Formatting = Newtonsoft.Json.Formatting;

namespace Dorleren.Omt.Service.Device
{
    internal class DeviceList
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Passed as known types on every read and write so the serializer can handle both concrete
        /// device classes behind IDevice.
        /// </summary>
        private static readonly List<Type> SerializedDeviceTypes = new()
        {
            typeof(DorlerenDevice),
            typeof(DetailedDevice)
        };

        private readonly ISerializationHelper m_serializer;
        private readonly object m_deviceListLock = new();

        internal string DevicesListLocation { get; }

        public DeviceList(ISerializationHelper serializer, string filePath)
        {
            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));
            }

            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException(@"Value cannot be null or whitespace.", nameof(filePath));
            }

            m_serializer = serializer;
            DevicesListLocation = filePath;
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        }

        /// <summary>
        /// Adds a copy only when no device in the list has the same UnitID; for a list holding
        /// UnitIDs 5 and 7, adding 7 changes nothing, skips the write and returns both.
        /// </summary>
        public IReadOnlyList<IDevice> AddIfAbsent(IDevice device, string listId)
        {
            return ReadAndUpdate(listId, (devices) =>
            {
                if (devices.All(x => x.UnitID != device.UnitID))
                {
                    devices.Add(new DorlerenDevice(device));
                    return true;
                }

                return false;
            });
        }

        public IReadOnlyList<IDevice> Remove(IDevice device, string listId)
        {
            return ReadAndUpdate(listId, (devices) => devices.RemoveAll(x => x.UnitID == device.UnitID) > 0);
        }

        /// <summary>
        /// The action never reports a change, so this never writes, and an unknown list id returns
        /// an empty list.
        /// </summary>
        public IReadOnlyList<IDevice> GetDevices(string listId)
        {
            return ReadAndUpdate(listId, (devices) => false);
        }

        /// <summary>
        /// Flattens every list, so a device kept in two lists appears twice; a missing or
        /// unreadable file gives an empty result.
        /// </summary>
        public IReadOnlyList<IDevice> GetAllDevices()
        {
            if (!File.Exists(DevicesListLocation))
            {
                return new List<IDevice>().AsReadOnly();
            }

            lock (m_deviceListLock)
            {
                if (!m_serializer.TryDeserialize(DevicesListLocation, out List<KeyValuePair<string, List<IDevice>>> deviceLists, SerializedDeviceTypes))
                {
                    return new List<IDevice>().AsReadOnly();
                }

                return deviceLists.SelectMany(x => x.Value).ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Swaps each entry with the device's UnitID, in every list, for one shared copy appended
        /// to the end of that list.
        /// </summary>
        public bool Update(IDevice device)
        {
            if (!File.Exists(DevicesListLocation))
            {
                return true;
            }

            lock (m_deviceListLock)
            {
                if (!m_serializer.TryDeserialize(DevicesListLocation, out List<KeyValuePair<string, List<IDevice>>> deviceLists, SerializedDeviceTypes))
                {
                    return false;
                }

                var deviceCopy = new DorlerenDevice(device);

                foreach (var list in deviceLists)
                {
                    if (list.Value.RemoveAll(x => x.UnitID == device.UnitID) > 0)
                    {
                        list.Value.Add(deviceCopy);
                    }
                }

                // The file is rewritten even when no list held the device; a write failure is
                // logged and reported as false instead of thrown.
                try
                {
                    m_serializer.Serialize(deviceLists, DevicesListLocation, SerializedDeviceTypes);
                }
                catch (Exception exception)
                {
                    Logger.Warn(exception, @"Failed to serialize device lists.");
                    return false;
                }
            }

            return true;
        }

        private IReadOnlyList<IDevice> ReadAndUpdate(string listId, Func<List<IDevice>, bool> action)
        {
            lock (m_deviceListLock)
            {
                // A missing or unreadable file starts from no lists, so the next write replaces
                // whatever was there.
                if (!m_serializer.TryDeserialize(DevicesListLocation, out List<KeyValuePair<string, List<IDevice>>> deviceLists, SerializedDeviceTypes))
                {
                    deviceLists = new List<KeyValuePair<string, List<IDevice>>>();
                }

                var list = deviceLists.FirstOrDefault(x => x.Key == listId);
                // FirstOrDefault returns a pair with null key and value when no list matches; that
                // case is detected here and replaced by a new empty list.
                if (list.Equals(default(KeyValuePair<string, List<IDevice>>)))
                {
                    list = new KeyValuePair<string, List<IDevice>>(listId, new List<IDevice>());
                    deviceLists.Add(list);
                }

                var devices = list.Value;

                // Only a reported change writes the file, so a list created just for reading is
                // not saved.
                if (action.Invoke(devices))
                {
                    m_serializer.Serialize(deviceLists, DevicesListLocation, SerializedDeviceTypes);
                }

                // Returns a copy, so callers never see later edits to the stored list.
                return new List<IDevice>(devices).AsReadOnly();
            }
        }
    }
}

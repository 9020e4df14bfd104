/*
 * Snapshots the device state that decides which maps apply, and uses it as a cache key. It holds
 * the part numbers of the device's update files, the firmware part number and version, the names
 * of supported content types, the unit id and the requested locale. The constructor flattens the
 * device's nested collections into lists and turns null strings into empty strings, tracing each
 * substitution. Hashing and equality can then use the scalar fields without null checks. Lists are
 * compared in order, so the same items in another order form a different key.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Dorleren.Omt.Device.DataTypes;

    using NLog;

    [DataContract]
    public class MapCacheKey
    {
        /// <summary>
        /// Not a data member, so the logger is left out of the serialized form.
        /// </summary>
        readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MapCacheKey(IDevice device, string locale)
        {
            // Flattens the nested groups of update files in their enumeration order, which both
            // hashing and equality depend on.
            CurrentPartNumbers = device.UpdateFiles.SelectMany(x => x).Select(x => x.PartNumber).ToList();
            PartNumber = device.FirmwarePartNumber ?? string.Empty;
            if (device.FirmwarePartNumber == null)
            {
                Logger.Trace("Device firmware part number is null for map cache key...");
            }
            SupportedContentTypes = device.DataTypes.SelectMany(x => x).Select(x => x.Name).ToList();
            UnitId = device.UnitID;
            Version = device.FirmwareVersion ?? string.Empty;
            if (device.FirmwareVersion == null)
            {
                Logger.Trace("Device firmware vresion is null for map cache key...");
            }
            // A null locale and an empty one yield equal keys, since both are stored as "".
            Locale = locale ?? string.Empty;
            if (locale == null)
            {
                Logger.Trace("Locale is null for map cache key...");
            }
        }

        [DataMember]
        public List<string> CurrentPartNumbers { get; private set; }

        [DataMember]
        public string Locale { get; private set; }

        [DataMember]
        public string PartNumber { get; private set; }

        [DataMember]
        public List<string> SupportedContentTypes { get; private set; }

        [DataMember]
        public long UnitId { get; private set; }

        [DataMember]
        public string Version { get; private set; }

        public override int GetHashCode()
        {
            const int prime = 31;
            int result = 1;

            // Null entries are only traced and add nothing to the hash. Equal keys still hash
            // alike, because equality compares the lists element by element and so requires nulls
            // in the same positions.
            foreach (var peice in CurrentPartNumbers)
            {
                if (peice == null)
                {
                    Logger.Trace("Current part numbers has a null entry in map cache key...");
                    continue;
                }

                result = (prime * result) + peice.GetHashCode();
            }

            // Locale, PartNumber and Version are never null after the constructor, so they can be
            // hashed directly.
            result = (prime * result) + Locale.GetHashCode();
            result = (prime * result) + PartNumber.GetHashCode();

            foreach (string contentType in SupportedContentTypes)
            {
                if (contentType == null)
                {
                    Logger.Trace("Supported content types has a null entry in map cache key...");
                    continue;
                }

                result = (prime * result) + contentType.GetHashCode();
            }

            result = (prime * result) + UnitId.GetHashCode();
            result = (prime * result) + Version.GetHashCode();

            return result;
        }

        public bool Equals(MapCacheKey other)
        {
            if (other == null)
            {
                return false;
            }

            // SequenceEqual needs the same items in the same order. For example, ["A","B"] and
            // ["B","A"] differ.
            return CurrentPartNumbers.SequenceEqual(other.CurrentPartNumbers) && 
                Locale == other.Locale &&
                PartNumber == other.PartNumber &&
                SupportedContentTypes.SequenceEqual(other.SupportedContentTypes) &&
                UnitId == other.UnitId &&
                Version == other.Version;
        }

        public override bool Equals(object obj)
        {
            // The as cast returns null for other types, which the typed overload treats as
            // unequal. A subclass instance can still compare equal here.
            return Equals(obj as MapCacheKey);
        }
    }
}

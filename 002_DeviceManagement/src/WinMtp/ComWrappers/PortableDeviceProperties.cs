/*
 * Reads and writes properties of one device object at a time, identified by a string id or by an
 * integer id converted through MtpNode. The static arrays are ready-made key selections for node,
 * track and playlist metadata. Each read builds a temporary key collection that is released before
 * returning, then wraps the result for the caller to dispose.
 */
using System;
using DeviceManagement.Mtp;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal class PortableDeviceProperties : IDisposable
    {
        /// <summary>
        /// These are the keys read when building a node: content type, name, original file name and
        /// size.
        /// </summary>
        public static readonly PropertyKey[] NodeCreationPropKeys = {
            PropertyKey.WPD_OBJECT_CONTENT_TYPE,
            PropertyKey.WPD_OBJECT_NAME,
            PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME,
            PropertyKey.WPD_OBJECT_SIZE,
        };

        public static readonly PropertyKey[] TrackPropKeys = new[] {
            PropertyKey.WPD_OBJECT_SIZE,
            PropertyKey.WPD_OBJECT_NAME,
            PropertyKey.WPD_MEDIA_DURATION,
            PropertyKey.WPD_MUSIC_ALBUM,
            PropertyKey.WPD_MUSIC_TRACK,
            PropertyKey.WPD_MEDIA_ARTIST,
            PropertyKey.WPD_MEDIA_GENRE
        };

        /// <summary>
        /// Unlike the track keys, this set includes WPD_OBJECT_REFERENCES, which holds the
        /// playlist's entries.
        /// </summary>
        public static readonly PropertyKey[] PlaylistPropKeys = new[] {
            PropertyKey.WPD_OBJECT_SIZE,
            PropertyKey.WPD_OBJECT_NAME,
            PropertyKey.WPD_MEDIA_DURATION,
            PropertyKey.WPD_OBJECT_REFERENCES
        };

        private IPortableDeviceProperties _properties;

        public PortableDeviceProperties(IPortableDeviceProperties properties)
        {
            _properties = properties;
        }

        public IPortableDeviceProperties Properties => _properties ?? throw new ObjectDisposedException(nameof(_properties));

        public void Dispose()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(Properties);
            _properties = null; // consumer should not call Dispose() again
        }

        public PortableDeviceValues GetValues(MtpNode node, params PropertyKey[] keys)
        {
            return GetValues(node.GetStringId(), keys);
        }

        public PortableDeviceValues GetValues(uint objectId, params PropertyKey[] keys)
        {
            return GetValues(MtpNode.GetStringId(objectId), keys);
        }

        /// <summary>
        /// Only the listed keys are requested, and the key collection is released as soon as the
        /// call returns.
        /// </summary>
        public PortableDeviceValues GetValues(string pszObjectId, params PropertyKey[] keys)
        {
            using var pkKeys = new PortableDeviceKeyCollection(keys);
            Properties.GetValues(pszObjectId, pkKeys.Collection, out IPortableDeviceValues values);
            return new PortableDeviceValues(values);
        }

        /// <summary>
        /// Wraps and returns the per-property results of the write, not the new values.
        /// </summary>
        public PortableDeviceValues SetValues(string pszObjectID, IPortableDeviceValues pValues)
        {
            Properties.SetValues(pszObjectID, pValues, out IPortableDeviceValues results);
            return new PortableDeviceValues(results);
        }
    }
}

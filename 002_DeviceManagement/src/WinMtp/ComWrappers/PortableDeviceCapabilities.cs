/*
 * Reports which object formats a device accepts for a content type, as enum values or as file
 * extensions. GetSupportedFormats reads format GUIDs from the device and maps each one through a
 * fixed table, skipping GUIDs the table lacks. GetSupportedFormatExtensions then expands each
 * format into extensions through a second table. Both methods are lazy iterators, so the COM call
 * happens only when enumeration starts, and the wrapper must still be undisposed at that point.
 */
using System;
using System.Collections.Generic;
using DeviceManagement.Mtp.Music;
using DeviceManagement.WinMtp.Util;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal class PortableDeviceCapabilities : IDisposable
    {
        private IPortableDeviceCapabilities _capabilities;

        public PortableDeviceCapabilities(IPortableDeviceCapabilities capabilities)
        {
            _capabilities = capabilities;
        }

        /// <summary>
        /// Guards every capabilities call, so use after Dispose throws ObjectDisposedException.
        /// </summary>
        private IPortableDeviceCapabilities Capabilities => _capabilities ?? throw new ObjectDisposedException(nameof(_capabilities));

        public void Dispose()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(Capabilities);
            _capabilities = null;
        }

        /// <summary>
        /// Yields extensions in the order the device lists its formats, without removing
        /// duplicates. For example, a device listing both M4A and MP4 yields .mp4, .m4a and .m4b
        /// twice.
        /// </summary>
        public IEnumerable<string> GetSupportedFormatExtensions(Guid contentType)
        {
            foreach (ObjectFormat format in GetSupportedFormats(contentType))
            {
                if (ObjectFormatToExtensionDict.TryGetValue(format, out string[] extensions))
                {
                    foreach (string extension in extensions)
                    {
                        yield return extension;
                    }
                }
            }
        }

        /// <summary>
        /// As an iterator, each enumeration queries the device afresh and disposes its own COM
        /// collection when the loop ends.
        /// </summary>
        public IEnumerable<ObjectFormat> GetSupportedFormats(Guid contentType)
        {
            // contentType is a by-value parameter, so passing it by ref only touches this method's
            // copy.
            Capabilities.GetSupportedFormats(ref contentType, out IPortableDevicePropVariantCollection handle);
            using var formats = new PortableDevicePropVariantCollection(handle);
            uint formatCount = formats.GetCount();
            for (uint i = 0; i < formatCount; i++)
            {
                // Format GUIDs missing from the table are skipped without notice.
                if (GuidToObjectFormatDict.TryGetValue(formats.Get<Guid>(i), out ObjectFormat format))
                {
                    yield return format;
                }
            }
        }

        /// <summary>
        /// The M4A and MP4 GUIDs both map to ObjectFormat.Mp4, so this mapping cannot be reversed
        /// uniquely.
        /// </summary>
        private static readonly Dictionary<Guid, ObjectFormat> GuidToObjectFormatDict = new()
        {
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_M3UPLAYLIST, ObjectFormat.M3uPlaylist },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_WPLPLAYLIST, ObjectFormat.WplPlaylist },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_MPLPLAYLIST, ObjectFormat.MplPlaylist },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_PLSPLAYLIST, ObjectFormat.PlsPlaylist },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_ASXPLAYLIST, ObjectFormat.AsxPlaylist },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_MP3, ObjectFormat.Mp3 },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_M4A, ObjectFormat.Mp4 },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_AAC, ObjectFormat.Aac },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_WMA, ObjectFormat.Wma },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_OGG, ObjectFormat.Ogg },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_FLAC, ObjectFormat.Flac },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_WAVE, ObjectFormat.Wav },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_MP4, ObjectFormat.Mp4 },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_MP2, ObjectFormat.Mp2 },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_AIFF, ObjectFormat.Aiff },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_ASF, ObjectFormat.Asf },
            { PortableDeviceGuids.WPD_OBJECT_FORMAT_AUDIBLE, ObjectFormat.Audible },
        };

        /// <summary>
        /// Every ObjectFormat that appears as a value in the table above has an entry here, so each
        /// recognised format yields at least one extension.
        /// </summary>
        private static readonly Dictionary<ObjectFormat, string[]> ObjectFormatToExtensionDict = new()
        {
            { ObjectFormat.M3uPlaylist, new[] { ".m3u", ".m3u8" } },
            { ObjectFormat.WplPlaylist, new[] { ".wpl" } },
            { ObjectFormat.MplPlaylist, new[] { ".mpl" } },
            { ObjectFormat.PlsPlaylist, new[] { ".pls" } },
            { ObjectFormat.AsxPlaylist, new[] { ".asx" } },
            { ObjectFormat.Mp3, new[] { ".mp3" } },
            { ObjectFormat.Mp4, new[] { ".mp4", ".m4a", ".m4b" } },
            { ObjectFormat.Aac, new[] { ".aac", ".adts" } },
            { ObjectFormat.Wma, new[] { ".wma" } },
            { ObjectFormat.Ogg, new[] { ".ogg" } },
            { ObjectFormat.Flac, new[] { ".flac" } },
            { ObjectFormat.Wav, new[] { ".wav" } },
            { ObjectFormat.Mp2, new[] { ".mp2" } },
            { ObjectFormat.Aiff, new[] { ".aiff" } },
            { ObjectFormat.Asf, new[] { ".asf" } },
            { ObjectFormat.Audible, new[] { ".aa" } },
        };
    }
}

/*
 * Supplies the fixed GUIDs for Windows Portable Devices content types, events and object formats.
 * Most format GUIDs come from Format and an MTP format code, so the shared GUID tail is written
 * once and each field states only its code. M4A, the content types and the events are written out
 * in full. The format fields are readonly and set by the static initializer.
 */
using System;

namespace DeviceManagement.WinMtp.Util
{
    /// <summary>
    /// Windows Portable Devices content types, events and object formats. An object format's GUID
    /// holds its MTP format code in its first four hex digits. The content types and events are
    /// fields, not read-only, because the COM calls take them by reference.
    /// </summary>
    public static class PortableDeviceGuids
    {
        public static Guid WPD_CONTENT_TYPE_FUNCTIONAL_OBJECT = new("99ED0160-17FF-4C44-9D98-1D7A6F941921");
        public static Guid WPD_CONTENT_TYPE_FOLDER = new("27E2E392-A111-48E0-AB0C-E17705A05F85");
        public static Guid WPD_CONTENT_TYPE_AUDIO = new("4AD2C85E-5E2D-45E5-8864-4F229E3C6CF0");
        public static Guid WPD_CONTENT_TYPE_PLAYLIST = new("1A33F7E4-AF13-48F5-994E-77369DFE04A3");
        public static Guid WPD_EVENT_OBJECT_ADDED = new("A726DA95-E207-4B02-8D44-BEF2E86CBFFC");
        public static Guid WPD_EVENT_OBJECT_REMOVED = new("BE82AB88-A52C-4823-96E5-D0272671FC38");
        public static readonly Guid WPD_OBJECT_FORMAT_AIFF = Format(0x3007);
        public static readonly Guid WPD_OBJECT_FORMAT_WAVE = Format(0x3008);
        public static readonly Guid WPD_OBJECT_FORMAT_MP3 = Format(0x3009);
        public static readonly Guid WPD_OBJECT_FORMAT_ASF = Format(0x300C);
        public static readonly Guid WPD_OBJECT_FORMAT_WMA = Format(0xB901);
        public static readonly Guid WPD_OBJECT_FORMAT_OGG = Format(0xB902);
        public static readonly Guid WPD_OBJECT_FORMAT_AAC = Format(0xB903);
        public static readonly Guid WPD_OBJECT_FORMAT_AUDIBLE = Format(0xB904);
        public static readonly Guid WPD_OBJECT_FORMAT_FLAC = Format(0xB906);
        public static readonly Guid WPD_OBJECT_FORMAT_MP4 = Format(0xB982);
        public static readonly Guid WPD_OBJECT_FORMAT_MP2 = Format(0xB983);
        /// <summary>
        /// This one is a full literal and does not go through Format, so its first field does not
        /// follow the code-in-first-digits pattern of its neighbours.
        /// </summary>
        public static readonly Guid WPD_OBJECT_FORMAT_M4A = new("30ABA7AC-6FFD-4C23-A359-3E9B52F3F1C8");
        public static readonly Guid WPD_OBJECT_FORMAT_WPLPLAYLIST = Format(0xBA10);
        public static readonly Guid WPD_OBJECT_FORMAT_M3UPLAYLIST = Format(0xBA11);
        public static readonly Guid WPD_OBJECT_FORMAT_MPLPLAYLIST = Format(0xBA12);
        public static readonly Guid WPD_OBJECT_FORMAT_ASXPLAYLIST = Format(0xBA13);
        public static readonly Guid WPD_OBJECT_FORMAT_PLSPLAYLIST = Format(0xBA14);

        /// <summary>
        /// Puts the 16-bit code in the high half of the GUID's first 32-bit field and keeps every
        /// other part fixed. For example, 0x3009 &lt;&lt; 16 = 0x30090000, so MP3 reads
        /// 30090000-AE6C-4804-98BA-C57B46965FE7. The uint cast selects the unsigned Guid
        /// constructor, so 0xB983 &lt;&lt; 16 stays the positive 0xB9830000 and 0xAE6C fits its
        /// ushort parameter.
        /// </summary>
        private static Guid Format(ushort code) => new((uint)code << 16, 0xAE6C, 0x4804, 0x98, 0xBA, 0xC5, 0x7B, 0x46, 0x96, 0x5F, 0xE7);
    }
}

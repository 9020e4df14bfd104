using System;
using PortableDeviceApiLib;

namespace Dorleren.Omt.Device.PortableDeviceLib
{
    /// <summary>
    /// The Windows Portable Devices property keys that the MTP tree and the portable device library read
    /// and set. Fields, not read-only, because the COM calls take them by reference.
    /// </summary>
    public static class PortableDevicePKeys
    {
        private static readonly Guid ObjectProperties = new Guid("EF6B490D-5CD8-437A-AFFC-DA8B60EE4A3C");
        private static readonly Guid StorageProperties = new Guid("01A3057A-74D6-4E80-BEA7-DC4C212CE50A");
        private static readonly Guid MediaProperties = new Guid("2ED8BA05-0AD3-42DC-B0D0-BC95AC396AC8");
        private static readonly Guid MusicProperties = new Guid("B324F56A-DC5D-46E5-B6DF-D2EA414888C6");
        private static readonly Guid CommonCommands = new Guid("F0422A9C-5DC8-4440-B5BD-5DF28835658A");
        private static readonly Guid ObjectPropertiesCommands = new Guid("9E5582E4-0814-44E6-981A-B2998D583804");
        private static readonly Guid MtpVendorOperations = new Guid("4D545058-1A2E-4106-A357-771E0819FC56");
        private static readonly Guid EventParameters = new Guid("15AB1953-F817-4FEF-A921-5676E838F6E0");

        public static _tagpropertykey WPD_PROPERTY_NULL = Key(Guid.Empty, 0);
        public static _tagpropertykey WPD_OBJECT_ID = Key(ObjectProperties, 2);
        public static _tagpropertykey WPD_OBJECT_PARENT_ID = Key(ObjectProperties, 3);
        public static _tagpropertykey WPD_OBJECT_NAME = Key(ObjectProperties, 4);
        public static _tagpropertykey WPD_OBJECT_CONTENT_TYPE = Key(ObjectProperties, 7);
        public static _tagpropertykey WPD_OBJECT_SIZE = Key(ObjectProperties, 11);
        public static _tagpropertykey WPD_OBJECT_ORIGINAL_FILE_NAME = Key(ObjectProperties, 12);
        public static _tagpropertykey WPD_OBJECT_REFERENCES = Key(ObjectProperties, 14);
        public static _tagpropertykey WPD_OBJECT_DATE_CREATED = Key(ObjectProperties, 18);
        public static _tagpropertykey WPD_OBJECT_DATE_MODIFIED = Key(ObjectProperties, 19);
        public static _tagpropertykey WPD_STORAGE_TYPE = Key(StorageProperties, 2);
        public static _tagpropertykey WPD_STORAGE_CAPACITY = Key(StorageProperties, 4);
        public static _tagpropertykey WPD_STORAGE_FREE_SPACE_IN_BYTES = Key(StorageProperties, 5);
        public static _tagpropertykey WPD_MEDIA_TITLE = Key(MediaProperties, 18);
        public static _tagpropertykey WPD_MEDIA_DURATION = Key(MediaProperties, 19);
        public static _tagpropertykey WPD_MEDIA_ARTIST = Key(MediaProperties, 24);
        public static _tagpropertykey WPD_MEDIA_GENRE = Key(MediaProperties, 32);
        public static _tagpropertykey WPD_MUSIC_ALBUM = Key(MusicProperties, 3);
        public static _tagpropertykey WPD_MUSIC_TRACK = Key(MusicProperties, 4);
        public static _tagpropertykey WPD_PROPERTY_COMMON_COMMAND_CATEGORY = Key(CommonCommands, 1001);
        public static _tagpropertykey WPD_PROPERTY_COMMON_COMMAND_ID = Key(CommonCommands, 1002);
        public static _tagpropertykey WPD_PROPERTY_COMMON_HRESULT = Key(CommonCommands, 1003);
        public static _tagpropertykey WPD_COMMAND_OBJECT_PROPERTIES_SET = Key(ObjectPropertiesCommands, 4);
        public static _tagpropertykey WPD_PROPERTY_OBJECT_PROPERTIES_OBJECT_ID = Key(ObjectPropertiesCommands, 1001);
        public static _tagpropertykey WPD_PROPERTY_OBJECT_PROPERTIES_PROPERTY_VALUES = Key(ObjectPropertiesCommands, 1003);
        public static _tagpropertykey WPD_COMMAND_EXECUTE_COMMAND_WITHOUT_DATA_PHASE = Key(MtpVendorOperations, 12);
        public static _tagpropertykey WPD_COMMAND_EXECUTE_COMMAND_WITH_DATA_TO_READ = Key(MtpVendorOperations, 13);
        public static _tagpropertykey WPD_COMMAND_READ_DATA = Key(MtpVendorOperations, 15);
        public static _tagpropertykey WPD_COMMAND_END_DATA_TRANSFER = Key(MtpVendorOperations, 17);
        public static _tagpropertykey WPD_PROPERTY_OPERATION_CODE = Key(MtpVendorOperations, 1001);
        public static _tagpropertykey WPD_PROPERTY_OPERATION_PARAMS = Key(MtpVendorOperations, 1002);
        public static _tagpropertykey WPD_PROPERTY_RESPONSE_CODE = Key(MtpVendorOperations, 1003);
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_CONTEXT = Key(MtpVendorOperations, 1006);
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_TOTAL_DATA_SIZE = Key(MtpVendorOperations, 1007);
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_NUM_BYTES_TO_READ = Key(MtpVendorOperations, 1008);
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_DATA = Key(MtpVendorOperations, 1012);
        public static _tagpropertykey WPD_PROPERTY_OPTIMAL_TRANSFER_BUFFER_SIZE = Key(MtpVendorOperations, 1013);
        public static _tagpropertykey WPD_RESOURCE_DEFAULT = Key(new Guid("E81E79BE-34F0-41BF-B53F-F1A06AE87842"), 0);
        public static _tagpropertykey WPD_RESOURCE_THUMBNAIL = Key(new Guid("C7C407BA-98FA-46B5-9960-23FEC124CFDE"), 8);
        public static _tagpropertykey WPD_EVENT_PARAMETER_EVENT_ID = Key(EventParameters, 3);
        public static _tagpropertykey WPD_EVENT_PARAMETER_OBJECT_CREATION_COOKIE = Key(EventParameters, 7);

        private static _tagpropertykey Key(Guid fmtid, uint pid)
        {
            return new _tagpropertykey { fmtid = fmtid, pid = pid };
        }
    }
}

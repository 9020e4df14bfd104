/*
 * Builds each key once, when the class is first used, by copying the format GUID and property id
 * of the matching PropertyKey into the interop's key struct. The table holds object, storage and
 * media properties, the command identifiers and parameters that MtpDataCommand sends, resource
 * keys and event parameters.
 */
using DeviceManagement.WinMtp.ComWrappers;
using PortableDeviceApiLib;

namespace Dorleren.Omt.Device.PortableDeviceLib
{
    /// <summary>
    /// The Windows Portable Devices property keys that the MTP tree and the portable device library read
    /// and set, as the interop's key type: the values are 002's. Fields, not read-only, because the COM calls
    /// take them by reference.
    /// </summary>
    public static class PortableDevicePKeys
    {
        public static _tagpropertykey WPD_PROPERTY_NULL = Key(PropertyKey.WPD_PROPERTY_NULL);
        /// <summary>
        /// Object keys give an object's id, its parent's id, its name, content type, size, original
        /// file name, references, and created and modified dates.
        /// </summary>
        public static _tagpropertykey WPD_OBJECT_ID = Key(PropertyKey.WPD_OBJECT_ID);
        public static _tagpropertykey WPD_OBJECT_PARENT_ID = Key(PropertyKey.WPD_OBJECT_PARENT_ID);
        public static _tagpropertykey WPD_OBJECT_NAME = Key(PropertyKey.WPD_OBJECT_NAME);
        public static _tagpropertykey WPD_OBJECT_CONTENT_TYPE = Key(PropertyKey.WPD_OBJECT_CONTENT_TYPE);
        public static _tagpropertykey WPD_OBJECT_SIZE = Key(PropertyKey.WPD_OBJECT_SIZE);
        public static _tagpropertykey WPD_OBJECT_ORIGINAL_FILE_NAME = Key(PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME);
        /// <summary>
        /// In WPD this is the list of object ids that an object refers to, such as a playlist's
        /// entries.
        /// </summary>
        public static _tagpropertykey WPD_OBJECT_REFERENCES = Key(PropertyKey.WPD_OBJECT_REFERENCES);
        public static _tagpropertykey WPD_OBJECT_DATE_CREATED = Key(PropertyKey.WPD_OBJECT_DATE_CREATED);
        public static _tagpropertykey WPD_OBJECT_DATE_MODIFIED = Key(PropertyKey.WPD_OBJECT_DATE_MODIFIED);
        /// <summary>
        /// Storage keys give a storage's type, its capacity and its free space in bytes.
        /// </summary>
        public static _tagpropertykey WPD_STORAGE_TYPE = Key(PropertyKey.WPD_STORAGE_TYPE);
        public static _tagpropertykey WPD_STORAGE_CAPACITY = Key(PropertyKey.WPD_STORAGE_CAPACITY);
        public static _tagpropertykey WPD_STORAGE_FREE_SPACE_IN_BYTES = Key(PropertyKey.WPD_STORAGE_FREE_SPACE_IN_BYTES);
        /// <summary>
        /// Media keys carry a track's title, duration, artist and genre; the two music keys carry
        /// its album and track number.
        /// </summary>
        public static _tagpropertykey WPD_MEDIA_TITLE = Key(PropertyKey.WPD_MEDIA_TITLE);
        public static _tagpropertykey WPD_MEDIA_DURATION = Key(PropertyKey.WPD_MEDIA_DURATION);
        public static _tagpropertykey WPD_MEDIA_ARTIST = Key(PropertyKey.WPD_MEDIA_ARTIST);
        public static _tagpropertykey WPD_MEDIA_GENRE = Key(PropertyKey.WPD_MEDIA_GENRE);
        public static _tagpropertykey WPD_MUSIC_ALBUM = Key(PropertyKey.WPD_MUSIC_ALBUM);
        public static _tagpropertykey WPD_MUSIC_TRACK = Key(PropertyKey.WPD_MUSIC_TRACK);
        /// <summary>
        /// MtpDataCommand.NewCommand takes a command key apart into these two values: the key's
        /// fmtid becomes the command category GUID and its pid the command id. Send reads
        /// COMMON_HRESULT from every result and throws when it is not zero.
        /// </summary>
        public static _tagpropertykey WPD_PROPERTY_COMMON_COMMAND_CATEGORY = Key(PropertyKey.WPD_PROPERTY_COMMON_COMMAND_CATEGORY);
        public static _tagpropertykey WPD_PROPERTY_COMMON_COMMAND_ID = Key(PropertyKey.WPD_PROPERTY_COMMON_COMMAND_ID);
        public static _tagpropertykey WPD_PROPERTY_COMMON_HRESULT = Key(PropertyKey.WPD_PROPERTY_COMMON_HRESULT);
        /// <summary>
        /// The object-properties-set command takes the object's id and a collection of the property
        /// values to write.
        /// </summary>
        public static _tagpropertykey WPD_COMMAND_OBJECT_PROPERTIES_SET = Key(PropertyKey.WPD_COMMAND_OBJECT_PROPERTIES_SET);
        public static _tagpropertykey WPD_PROPERTY_OBJECT_PROPERTIES_OBJECT_ID = Key(PropertyKey.WPD_PROPERTY_OBJECT_PROPERTIES_OBJECT_ID);
        public static _tagpropertykey WPD_PROPERTY_OBJECT_PROPERTIES_PROPERTY_VALUES = Key(PropertyKey.WPD_PROPERTY_OBJECT_PROPERTIES_PROPERTY_VALUES);
        /// <summary>
        /// The two EXECUTE keys start an MTP operation, without or with a data phase. READ_DATA and
        /// END_DATA_TRANSFER then go on under the TRANSFER_CONTEXT string that the start returned.
        /// DataCommand sends END from a finally block, so it follows even a failed read.
        /// </summary>
        public static _tagpropertykey WPD_COMMAND_EXECUTE_COMMAND_WITHOUT_DATA_PHASE = Key(PropertyKey.WPD_COMMAND_EXECUTE_COMMAND_WITHOUT_DATA_PHASE);
        public static _tagpropertykey WPD_COMMAND_EXECUTE_COMMAND_WITH_DATA_TO_READ = Key(PropertyKey.WPD_COMMAND_EXECUTE_COMMAND_WITH_DATA_TO_READ);
        public static _tagpropertykey WPD_COMMAND_READ_DATA = Key(PropertyKey.WPD_COMMAND_READ_DATA);
        public static _tagpropertykey WPD_COMMAND_END_DATA_TRANSFER = Key(PropertyKey.WPD_COMMAND_END_DATA_TRANSFER);
        /// <summary>
        /// OPERATION_CODE and OPERATION_PARAMS carry the MTP opcode and its uint parameters;
        /// RESPONSE_CODE returns the device's MTP response code.
        /// </summary>
        public static _tagpropertykey WPD_PROPERTY_OPERATION_CODE = Key(PropertyKey.WPD_PROPERTY_OPERATION_CODE);
        public static _tagpropertykey WPD_PROPERTY_OPERATION_PARAMS = Key(PropertyKey.WPD_PROPERTY_OPERATION_PARAMS);
        public static _tagpropertykey WPD_PROPERTY_RESPONSE_CODE = Key(PropertyKey.WPD_PROPERTY_RESPONSE_CODE);
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_CONTEXT = Key(PropertyKey.WPD_PROPERTY_TRANSFER_CONTEXT);
        /// <summary>
        /// The start reports the data size in TOTAL_DATA_SIZE. The read request sets
        /// NUM_BYTES_TO_READ and the buffer in TRANSFER_DATA, and the result gives the bytes back
        /// under TRANSFER_DATA.
        /// </summary>
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_TOTAL_DATA_SIZE = Key(PropertyKey.WPD_PROPERTY_TRANSFER_TOTAL_DATA_SIZE);
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_NUM_BYTES_TO_READ = Key(PropertyKey.WPD_PROPERTY_TRANSFER_NUM_BYTES_TO_READ);
        public static _tagpropertykey WPD_PROPERTY_TRANSFER_DATA = Key(PropertyKey.WPD_PROPERTY_TRANSFER_DATA);
        /// <summary>
        /// In WPD this is the buffer size the driver suggests for each transfer step.
        /// </summary>
        public static _tagpropertykey WPD_PROPERTY_OPTIMAL_TRANSFER_BUFFER_SIZE = Key(PropertyKey.WPD_PROPERTY_OPTIMAL_TRANSFER_BUFFER_SIZE);
        /// <summary>
        /// Resource keys select an object's main content or its thumbnail.
        /// </summary>
        public static _tagpropertykey WPD_RESOURCE_DEFAULT = Key(PropertyKey.WPD_RESOURCE_DEFAULT);
        public static _tagpropertykey WPD_RESOURCE_THUMBNAIL = Key(PropertyKey.WPD_RESOURCE_THUMBNAIL);
        /// <summary>
        /// Event parameters give the event's id and the cookie that matches a created object to the
        /// request that made it.
        /// </summary>
        public static _tagpropertykey WPD_EVENT_PARAMETER_EVENT_ID = Key(PropertyKey.WPD_EVENT_PARAMETER_EVENT_ID);
        public static _tagpropertykey WPD_EVENT_PARAMETER_OBJECT_CREATION_COOKIE = Key(PropertyKey.WPD_EVENT_PARAMETER_OBJECT_CREATION_COOKIE);

        /// <summary>
        /// Builds a new interop key from the two parts the COM API uses to tell keys apart: the
        /// format GUID and the property id within it.
        /// </summary>
        private static _tagpropertykey Key(PropertyKey key)
        {
            return new _tagpropertykey { fmtid = key.fmtid, pid = key.pid };
        }
    }
}

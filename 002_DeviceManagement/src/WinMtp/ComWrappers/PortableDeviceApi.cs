// The Windows Portable Devices COM API (PortableDeviceApi) as this project's Windows MTP code calls
// it: the interfaces in their full vtable order, the coclasses that create them and the property
// keys it reads and sets. They are called on Windows only.
using System;
using System.Runtime.InteropServices;
using Windows.Win32.System.Com;

namespace DeviceManagement.WinMtp.ComWrappers
{
    /// <summary>
    /// Sequential layout places the 16-byte fmtid before the 4-byte pid, matching the native
    /// PROPERTYKEY the interfaces below take by ref. The field order must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PropertyKey
    {
        public Guid fmtid;
        public uint pid;

        /// <summary>
        /// Each named key pairs a category GUID with a property id inside that category. Default
        /// struct equality treats two keys as equal only when both parts match.
        /// </summary>
        public PropertyKey(Guid fmtid, uint pid)
        {
            this.fmtid = fmtid;
            this.pid = pid;
        }

        /// <summary>
        /// Static readonly fields are initialised in textual order, so these category GUIDs must
        /// stay above the keys built from them. If they were moved below, those keys would be built
        /// while the GUIDs were still unset.
        /// </summary>
        private static readonly Guid ObjectProperties = new("EF6B490D-5CD8-437A-AFFC-DA8B60EE4A3C");
        private static readonly Guid StorageProperties = new("01A3057A-74D6-4E80-BEA7-DC4C212CE50A");
        private static readonly Guid MediaProperties = new("2ED8BA05-0AD3-42DC-B0D0-BC95AC396AC8");
        private static readonly Guid MusicProperties = new("B324F56A-DC5D-46E5-B6DF-D2EA414888C6");
        private static readonly Guid DeviceProperties = new("26D4979A-E643-4626-9E2B-736DC0C92FDC");
        private static readonly Guid CommonCommands = new("F0422A9C-5DC8-4440-B5BD-5DF28835658A");
        private static readonly Guid ObjectPropertiesCommands = new("9E5582E4-0814-44E6-981A-B2998D583804");
        private static readonly Guid MtpVendorOperations = new("4D545058-1A2E-4106-A357-771E0819FC56");
        private static readonly Guid ResourceAttributes = new("1EB6F604-9278-429F-93CC-5BB8C06656B6");
        private static readonly Guid EventParameters = new("15AB1953-F817-4FEF-A921-5676E838F6E0");

        /// <summary>
        /// These keys identify an object and place it in the device's object tree: its id, parent
        /// id, name, content type, size and original file name.
        /// </summary>
        public static readonly PropertyKey WPD_OBJECT_ID = new(ObjectProperties, 2);
        public static readonly PropertyKey WPD_OBJECT_PARENT_ID = new(ObjectProperties, 3);
        public static readonly PropertyKey WPD_OBJECT_NAME = new(ObjectProperties, 4);
        public static readonly PropertyKey WPD_OBJECT_CONTENT_TYPE = new(ObjectProperties, 7);
        public static readonly PropertyKey WPD_OBJECT_SIZE = new(ObjectProperties, 11);
        public static readonly PropertyKey WPD_OBJECT_ORIGINAL_FILE_NAME = new(ObjectProperties, 12);
        /// <summary>
        /// References lists the objects a container refers to. The functional-object key names the
        /// storage or other functional object that holds an object.
        /// </summary>
        public static readonly PropertyKey WPD_OBJECT_REFERENCES = new(ObjectProperties, 14);
        public static readonly PropertyKey WPD_OBJECT_CONTAINER_FUNCTIONAL_OBJECT_ID = new(ObjectProperties, 23);
        /// <summary>
        /// Storage keys give a storage's type, its total capacity and its free space in bytes.
        /// </summary>
        public static readonly PropertyKey WPD_STORAGE_TYPE = new(StorageProperties, 2);
        public static readonly PropertyKey WPD_STORAGE_CAPACITY = new(StorageProperties, 4);
        public static readonly PropertyKey WPD_STORAGE_FREE_SPACE_IN_BYTES = new(StorageProperties, 5);
        /// <summary>
        /// Media and music metadata keys, read from and written to content objects.
        /// </summary>
        public static readonly PropertyKey WPD_MEDIA_DURATION = new(MediaProperties, 19);
        public static readonly PropertyKey WPD_MEDIA_ARTIST = new(MediaProperties, 24);
        public static readonly PropertyKey WPD_MEDIA_GENRE = new(MediaProperties, 32);
        public static readonly PropertyKey WPD_MUSIC_ALBUM = new(MusicProperties, 3);
        public static readonly PropertyKey WPD_MUSIC_TRACK = new(MusicProperties, 4);
        /// <summary>
        /// The device's own clock, read as a property of the device object.
        /// </summary>
        public static readonly PropertyKey WPD_DEVICE_DATETIME = new(DeviceProperties, 11);
        /// <summary>
        /// The category and id keys together name the command sent through
        /// IPortableDevice.SendCommand. The HRESULT key carries that command's own result back in
        /// the result values.
        /// </summary>
        public static readonly PropertyKey WPD_PROPERTY_COMMON_COMMAND_CATEGORY = new(CommonCommands, 1001);
        public static readonly PropertyKey WPD_PROPERTY_COMMON_COMMAND_ID = new(CommonCommands, 1002);
        public static readonly PropertyKey WPD_PROPERTY_COMMON_HRESULT = new(CommonCommands, 1003);
        /// <summary>
        /// The set-properties command is sent with the target object id and a values bag of the
        /// properties to write.
        /// </summary>
        public static readonly PropertyKey WPD_COMMAND_OBJECT_PROPERTIES_SET = new(ObjectPropertiesCommands, 4);
        public static readonly PropertyKey WPD_PROPERTY_OBJECT_PROPERTIES_OBJECT_ID = new(ObjectPropertiesCommands, 1001);
        public static readonly PropertyKey WPD_PROPERTY_OBJECT_PROPERTIES_PROPERTY_VALUES = new(ObjectPropertiesCommands, 1003);
        /// <summary>
        /// MTP vendor-command keys: one form with no data phase, and one that opens a read.
        /// READ_DATA then drains that read in chunks, and END_DATA_TRANSFER closes it.
        /// </summary>
        public static readonly PropertyKey WPD_COMMAND_EXECUTE_COMMAND_WITHOUT_DATA_PHASE = new(MtpVendorOperations, 12);
        public static readonly PropertyKey WPD_COMMAND_EXECUTE_COMMAND_WITH_DATA_TO_READ = new(MtpVendorOperations, 13);
        public static readonly PropertyKey WPD_COMMAND_READ_DATA = new(MtpVendorOperations, 15);
        public static readonly PropertyKey WPD_COMMAND_END_DATA_TRANSFER = new(MtpVendorOperations, 17);
        /// <summary>
        /// The operation code and params go in, and the response code and params come out. The
        /// transfer context returned by the opening command links the later read and end calls to
        /// it.
        /// </summary>
        public static readonly PropertyKey WPD_PROPERTY_OPERATION_CODE = new(MtpVendorOperations, 1001);
        public static readonly PropertyKey WPD_PROPERTY_OPERATION_PARAMS = new(MtpVendorOperations, 1002);
        public static readonly PropertyKey WPD_PROPERTY_RESPONSE_CODE = new(MtpVendorOperations, 1003);
        public static readonly PropertyKey WPD_PROPERTY_RESPONSE_PARAMS = new(MtpVendorOperations, 1004);
        public static readonly PropertyKey WPD_PROPERTY_TRANSFER_CONTEXT = new(MtpVendorOperations, 1006);
        /// <summary>
        /// The total size, the bytes to read per call and the optimal buffer size guide how a data
        /// read is chunked. The data key holds the bytes each read returns.
        /// </summary>
        public static readonly PropertyKey WPD_PROPERTY_TRANSFER_TOTAL_DATA_SIZE = new(MtpVendorOperations, 1007);
        public static readonly PropertyKey WPD_PROPERTY_TRANSFER_NUM_BYTES_TO_READ = new(MtpVendorOperations, 1008);
        public static readonly PropertyKey WPD_PROPERTY_TRANSFER_DATA = new(MtpVendorOperations, 1012);
        public static readonly PropertyKey WPD_PROPERTY_OPTIMAL_TRANSFER_BUFFER_SIZE = new(MtpVendorOperations, 1013);
        /// <summary>
        /// Resource keys for IPortableDeviceResources.GetStream: the default resource is an
        /// object's main content and the thumbnail is a second one. The total-size attribute gives
        /// a resource's length.
        /// </summary>
        public static readonly PropertyKey WPD_RESOURCE_DEFAULT = new(new Guid("E81E79BE-34F0-41BF-B53F-F1A06AE87842"), 0);
        public static readonly PropertyKey WPD_RESOURCE_THUMBNAIL = new(new Guid("C7C407BA-98FA-46B5-9960-23FEC124CFDE"), 8);
        public static readonly PropertyKey WPD_RESOURCE_ATTRIBUTE_TOTAL_SIZE = new(ResourceAttributes, 2);
        /// <summary>
        /// Keys read from the values bag handed to IPortableDeviceEventCallback.OnEvent. The event
        /// id says which event fired, and the creation cookie matches it to the call that created
        /// the object.
        /// </summary>
        public static readonly PropertyKey WPD_EVENT_PARAMETER_EVENT_ID = new(EventParameters, 3);
        public static readonly PropertyKey WPD_EVENT_PARAMETER_OBJECT_CREATION_COOKIE = new(EventParameters, 7);
        public static readonly PropertyKey WPD_PROPERTY_NULL = new(Guid.Empty, 0);
        /// <summary>
        /// Creation and modification dates of an object, alongside the object keys above.
        /// </summary>
        public static readonly PropertyKey WPD_OBJECT_DATE_CREATED = new(ObjectProperties, 18);
        public static readonly PropertyKey WPD_OBJECT_DATE_MODIFIED = new(ObjectProperties, 19);
        public static readonly PropertyKey WPD_MEDIA_TITLE = new(MediaProperties, 18);
    }

    /// <summary>
    /// The HRESULT a device gives for each object of a delete.
    /// </summary>
    internal enum WpdErrorCode : uint
    {
        /// <summary>
        /// Zero is success; it is the only code named here.
        /// </summary>
        S_OK = 0
    }

    /// <summary>
    /// InterfaceIsIUnknown places these methods right after IUnknown's three in the vtable, so
    /// their order must match the native interface exactly. Without PreserveSig, a failing HRESULT
    /// is raised as an exception instead of being returned.
    /// </summary>
    [ComImport, Guid("625E2DF8-6392-4CF0-9AD1-3CFA5F17775C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDevice
    {
        /// <summary>
        /// Opens the device with the given PnP id. The client info values identify the calling
        /// application to the driver.
        /// </summary>
        void Open([MarshalAs(UnmanagedType.LPWStr)] string pszPnPDeviceID, IPortableDeviceValues pClientInfo);
        /// <summary>
        /// Sends a command built from keys such as WPD_PROPERTY_COMMON_COMMAND_CATEGORY and
        /// WPD_PROPERTY_COMMON_COMMAND_ID. The results bag carries the response, including
        /// WPD_PROPERTY_COMMON_HRESULT.
        /// </summary>
        void SendCommand(uint dwFlags, IPortableDeviceValues pParameters, out IPortableDeviceValues ppResults);
        void Content(out IPortableDeviceContent ppContent);
        void Capabilities(out IPortableDeviceCapabilities ppCapabilities);
        void Cancel();
        void Close();
        /// <summary>
        /// Advise registers an event callback and returns a cookie string. Passing that same cookie
        /// to Unadvise removes the registration.
        /// </summary>
        void Advise(uint dwFlags, IPortableDeviceEventCallback pCallback, IPortableDeviceValues pParameters, [MarshalAs(UnmanagedType.LPWStr)] out string ppszCookie);
        void Unadvise([MarshalAs(UnmanagedType.LPWStr)] string pszCookie);
        void GetPnPDeviceID([MarshalAs(UnmanagedType.LPWStr)] out string ppszPnPDeviceID);
    }

    [ComImport, Guid("6A96ED84-7C73-4480-9938-BF5AF477D426"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceContent
    {
        /// <summary>
        /// Lists the ids of the objects directly under the given parent, through an enumerator read
        /// one id at a time.
        /// </summary>
        void EnumObjects(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)] string pszParentObjectID, IPortableDeviceValues pFilter, out IEnumPortableDeviceObjectIDs ppEnum);
        void Properties(out IPortableDeviceProperties ppProperties);
        void Transfer(out IPortableDeviceResources ppResources);
        /// <summary>
        /// Creates an object from its properties alone, with no data, and returns the new id at
        /// once.
        /// </summary>
        void CreateObjectWithPropertiesOnly(IPortableDeviceValues pValues, [MarshalAs(UnmanagedType.LPWStr)] out string ppszObjectID);
        /// <summary>
        /// Returns a stream to write the object's content into and the driver's preferred write
        /// chunk size. MtpStream.Dispose commits that stream and then asks it for the new id.
        /// </summary>
        void CreateObjectWithPropertiesAndData(IPortableDeviceValues pValues, out IStream ppData, out uint pdwOptimalWriteBufferSize, [MarshalAs(UnmanagedType.LPWStr)] ref string ppszCookie);
        /// <summary>
        /// Takes a collection of object ids and returns a results collection holding one
        /// WpdErrorCode per object.
        /// </summary>
        void Delete(uint dwOptions, IPortableDevicePropVariantCollection pObjectIDs, out IPortableDevicePropVariantCollection ppResults);
        void GetObjectIDsFromPersistentUniqueIDs(IPortableDevicePropVariantCollection pPersistentUniqueIDs, out IPortableDevicePropVariantCollection ppObjectIDs);
        void Cancel();
        void Move(IPortableDevicePropVariantCollection pObjectIDs, [MarshalAs(UnmanagedType.LPWStr)] string pszDestinationFolderObjectID, out IPortableDevicePropVariantCollection ppResults);
        void Copy(IPortableDevicePropVariantCollection pObjectIDs, [MarshalAs(UnmanagedType.LPWStr)] string pszDestinationFolderObjectID, out IPortableDevicePropVariantCollection ppResults);
    }

    [ComImport, Guid("7F6D695C-03DF-4439-A809-59266BEEE3A6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceProperties
    {
        void GetSupportedProperties([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, out IPortableDeviceKeyCollection ppKeys);
        void GetPropertyAttributes([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, ref PropertyKey key, out IPortableDeviceValues ppAttributes);
        /// <summary>
        /// GetValues returns a values bag keyed by the requested PropertyKeys. SetValues writes a
        /// bag and returns a bag of per-key results.
        /// </summary>
        void GetValues([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, IPortableDeviceKeyCollection pKeys, out IPortableDeviceValues ppValues);
        void SetValues([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, IPortableDeviceValues pValues, out IPortableDeviceValues ppResults);
        void Delete([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, IPortableDeviceKeyCollection pKeys);
        void Cancel();
    }

    [ComImport, Guid("FD8878AC-D841-4D17-891C-E6829CDB6934"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceResources
    {
        void GetSupportedResources([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, out IPortableDeviceKeyCollection ppKeys);
        void GetResourceAttributes([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, ref PropertyKey key, out IPortableDeviceValues ppResourceAttributes);
        /// <summary>
        /// Opens one resource of an object, such as WPD_RESOURCE_DEFAULT. dwMode is an STGM access
        /// mode, and the optimal buffer size comes back through the ref parameter.
        /// </summary>
        void GetStream([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, ref PropertyKey key, uint dwMode, ref uint pdwOptimalBufferSize, out IStream ppStream);
        void Delete([MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, IPortableDeviceKeyCollection pKeys);
        void Cancel();
        /// <summary>
        /// Like CreateObjectWithPropertiesAndData, but it adds a resource to an existing object;
        /// the attributes bag names which resource.
        /// </summary>
        void CreateResource(IPortableDeviceValues pResourceAttributes, out IStream ppData, ref uint pdwOptimalWriteBufferSize, [MarshalAs(UnmanagedType.LPWStr)] ref string ppszCookie);
    }

    [ComImport, Guid("2C8C6DBF-E3DC-4061-BECC-8542E810D126"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceCapabilities
    {
        /// <summary>
        /// Capabilities are queried by command key, by functional category GUID, or by content type
        /// and format GUID.
        /// </summary>
        void GetSupportedCommands(out IPortableDeviceKeyCollection ppCommands);
        void GetCommandOptions(ref PropertyKey command, out IPortableDeviceValues ppOptions);
        void GetFunctionalCategories(out IPortableDevicePropVariantCollection ppCategories);
        /// <summary>
        /// Returns the ids of the functional objects in one category, such as the device's
        /// storages.
        /// </summary>
        void GetFunctionalObjects(ref Guid category, out IPortableDevicePropVariantCollection ppObjectIDs);
        void GetSupportedContentTypes(ref Guid category, out IPortableDevicePropVariantCollection ppContentTypes);
        void GetSupportedFormats(ref Guid contentType, out IPortableDevicePropVariantCollection ppFormats);
        void GetSupportedFormatProperties(ref Guid format, out IPortableDeviceKeyCollection ppKeys);
        void GetFixedPropertyAttributes(ref Guid format, ref PropertyKey key, out IPortableDeviceValues ppAttributes);
        void Cancel();
        void GetSupportedEvents(out IPortableDevicePropVariantCollection ppEvents);
        void GetEventOptions(ref Guid eventId, out IPortableDeviceValues ppOptions);
    }

    /// <summary>
    /// A property bag keyed by PropertyKey. The typed Set and Get pairs spare callers from building
    /// a PROPVARIANT. SetValue, GetValue and GetAt instead take a pointer to one that the caller
    /// allocates and clears.
    /// </summary>
    [ComImport, Guid("6848F6F2-3155-4F86-B6F5-263EEEAB3143"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceValues
    {
        void GetCount(out uint pcelt);
        void GetAt(uint index, ref PropertyKey pKey, IntPtr pValue);
        void SetValue(ref PropertyKey key, IntPtr pValue);
        void GetValue(ref PropertyKey key, IntPtr pValue);
        void SetStringValue(ref PropertyKey key, [MarshalAs(UnmanagedType.LPWStr)] string Value);
        void GetStringValue(ref PropertyKey key, [MarshalAs(UnmanagedType.LPWStr)] out string pValue);
        void SetUnsignedIntegerValue(ref PropertyKey key, uint Value);
        void GetUnsignedIntegerValue(ref PropertyKey key, out uint pValue);
        void SetSignedIntegerValue(ref PropertyKey key, int Value);
        void GetSignedIntegerValue(ref PropertyKey key, out int pValue);
        void SetUnsignedLargeIntegerValue(ref PropertyKey key, ulong Value);
        void GetUnsignedLargeIntegerValue(ref PropertyKey key, out ulong pValue);
        void SetSignedLargeIntegerValue(ref PropertyKey key, long Value);
        void GetSignedLargeIntegerValue(ref PropertyKey key, out long pValue);
        void SetFloatValue(ref PropertyKey key, float Value);
        void GetFloatValue(ref PropertyKey key, out float pValue);
        void SetErrorValue(ref PropertyKey key, int Value);
        void GetErrorValue(ref PropertyKey key, out int pValue);
        void SetKeyValue(ref PropertyKey key, ref PropertyKey Value);
        void GetKeyValue(ref PropertyKey key, out PropertyKey pValue);
        /// <summary>
        /// BOOL crosses as a 4-byte int: zero is false, and any other value is true.
        /// </summary>
        void SetBoolValue(ref PropertyKey key, int Value);
        void GetBoolValue(ref PropertyKey key, out int pValue);
        void SetIUnknownValue(ref PropertyKey key, [MarshalAs(UnmanagedType.IUnknown)] object pValue);
        void GetIUnknownValue(ref PropertyKey key, [MarshalAs(UnmanagedType.IUnknown)] out object ppValue);
        void SetGuidValue(ref PropertyKey key, ref Guid Value);
        void GetGuidValue(ref PropertyKey key, out Guid pValue);
        void SetBufferValue(ref PropertyKey key, IntPtr pValue, uint cbValue);
        /// <summary>
        /// The returned buffer is allocated by the callee, and the caller frees it with
        /// CoTaskMemFree.
        /// </summary>
        void GetBufferValue(ref PropertyKey key, out IntPtr ppValue, out uint pcbValue);
        void SetIPortableDeviceValuesValue(ref PropertyKey key, IPortableDeviceValues pValue);
        void GetIPortableDeviceValuesValue(ref PropertyKey key, out IPortableDeviceValues ppValue);
        void SetIPortableDevicePropVariantCollectionValue(ref PropertyKey key, IPortableDevicePropVariantCollection pValue);
        void GetIPortableDevicePropVariantCollectionValue(ref PropertyKey key, out IPortableDevicePropVariantCollection ppValue);
        void SetIPortableDeviceKeyCollectionValue(ref PropertyKey key, IPortableDeviceKeyCollection pValue);
        void GetIPortableDeviceKeyCollectionValue(ref PropertyKey key, out IPortableDeviceKeyCollection ppValue);
        /// <summary>
        /// The values-collection members are typed as plain IUnknown objects, so callers cast what
        /// they get back.
        /// </summary>
        void SetIPortableDeviceValuesCollectionValue(ref PropertyKey key, [MarshalAs(UnmanagedType.IUnknown)] object pValue);
        void GetIPortableDeviceValuesCollectionValue(ref PropertyKey key, [MarshalAs(UnmanagedType.IUnknown)] out object ppValue);
        void RemoveValue(ref PropertyKey key);
        void CopyValuesFromPropertyStore([MarshalAs(UnmanagedType.IUnknown)] object pStore);
        void CopyValuesToPropertyStore([MarshalAs(UnmanagedType.IUnknown)] object pStore);
        void Clear();
    }

    /// <summary>
    /// This GUID is also on PortableDeviceKeyCollectionClass below. That shared GUID is what lets
    /// new on that interface produce an object usable as this one.
    /// </summary>
    [ComImport, Guid("DADA2357-E0AD-492E-98DB-DD61C53BA353"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceKeyCollection
    {
        void GetCount(out uint pcElems);
        void GetAt(uint dwIndex, ref PropertyKey pKey);
        void Add(ref PropertyKey key);
        void Clear();
        void RemoveAt(uint dwIndex);
    }

    [ComImport, Guid("89B2E422-4F1B-4316-BCEF-A44AFEA83EB3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDevicePropVariantCollection
    {
        void GetCount(out uint pcElems);
        /// <summary>
        /// GetAt copies a PROPVARIANT out by value, while Add takes one by ref.
        /// PortableDevicePropVariantCollection wraps both through its PropVariant type.
        /// </summary>
        void GetAt(uint dwIndex, out PropVariant pValue);
        void Add(ref PropVariant pValue);
        /// <summary>
        /// GetType and ChangeType work in 16-bit VARTYPE codes, passed as ushort.
        /// </summary>
        void GetType(out ushort pvt);
        void ChangeType(ushort vt);
        void Clear();
        void RemoveAt(uint dwIndex);
    }

    [ComImport, Guid("10ECE955-CF41-4728-BFA0-41EEDF1BBF19"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumPortableDeviceObjectIDs
    {
        /// <summary>
        /// Declared with a single string out parameter, so each call can receive one id. pcFetched
        /// tells whether one came back or the list is exhausted.
        /// </summary>
        void Next(uint cObjects, [MarshalAs(UnmanagedType.LPWStr)] out string pObjIDs, out uint pcFetched);
        void Skip(uint cObjects);
        void Reset();
        void Clone(out IEnumPortableDeviceObjectIDs ppEnum);
        void Cancel();
    }

    [ComImport, Guid("A8792A31-F385-493C-A893-40F64EB45F6E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceEventCallback
    {
        /// <summary>
        /// The device calls this with a values bag whose event-parameter keys identify the event
        /// and the object it concerns.
        /// </summary>
        void OnEvent(IPortableDeviceValues pEventParameters);
    }

    /// <summary>
    /// The stream of a newly created object; once committed it knows the object's id.
    /// </summary>
    [ComImport, Guid("88E04DB3-1012-4D64-9996-F703A950D3F4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPortableDeviceDataStream
    {
        /// <summary>
        /// The eleven IStream methods that come first in the vtable.
        /// </summary>
        void _VtblGap1_11();

        /// <summary>
        /// MtpStream.Dispose calls this right after Commit, then turns the string id into an
        /// integer with MtpNode.GetIntegerId.
        /// </summary>
        void GetObjectID([MarshalAs(UnmanagedType.LPWStr)] out string ppszObjectID);
        void Cancel();
    }

    /// <summary>
    /// Creates a portable device (the coclass behind "new").
    /// </summary>
    [ComImport, Guid("625E2DF8-6392-4CF0-9AD1-3CFA5F17775C"), CoClass(typeof(PortableDeviceCoClass))]
    internal interface PortableDeviceClass : IPortableDevice
    {
    }

    /// <summary>
    /// The class id that new PortableDeviceClass() actually instantiates. The interface carries
    /// IPortableDevice's own GUID, so the new object is usable as IPortableDevice.
    /// </summary>
    [ComImport, Guid("728A21C5-3D9E-48D7-9810-864848F0F404")]
    internal class PortableDeviceCoClass
    {
    }

    /// <summary>
    /// Declared with no CoClass interface, so it is created with new and then cast to
    /// IPortableDeviceValues.
    /// </summary>
    [ComImport, Guid("0C15D503-D017-47CE-9016-7B3F978721CC")]
    internal class PortableDeviceValuesClass
    {
    }

    /// <summary>
    /// Same coclass pattern as PortableDeviceClass: new on this interface creates
    /// PortableDeviceKeyCollectionCoClass.
    /// </summary>
    [ComImport, Guid("DADA2357-E0AD-492E-98DB-DD61C53BA353"), CoClass(typeof(PortableDeviceKeyCollectionCoClass))]
    internal interface PortableDeviceKeyCollectionClass : IPortableDeviceKeyCollection
    {
    }

    [ComImport, Guid("DE2D022D-2480-43BE-97F0-D1FA2CF98F4F")]
    internal class PortableDeviceKeyCollectionCoClass
    {
    }

    /// <summary>
    /// Created with new and cast to IPortableDevicePropVariantCollection, as the
    /// PortableDevicePropVariantCollection constructor does.
    /// </summary>
    [ComImport, Guid("08A99E2F-6D6D-4B80-AF5A-BAF2BCBE4CB9")]
    internal class PortableDevicePropVariantCollectionClass
    {
    }
}

// The rest of the Windows Portable Devices type libraries (PortableDeviceApiLib and PortableDeviceTypesLib)
// as the MTP tree and the portable device library call them: interop declarations in vtable order, with
// the coclasses they create. No package serves them; they run on Windows only, not here.
namespace PortableDeviceApiLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// COM calls these methods by slot, in declaration order after the three IUnknown methods. The
    /// order must therefore match the native interface exactly: moving, removing or inserting a
    /// method makes calls land in the wrong slot. The same holds for every interface below.
    /// </summary>
    [ComImport, Guid("625E2DF8-6392-4CF0-9AD1-3CFA5F17775C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDevice
    {
        /// <summary>
        /// Opens the device named by its Plug and Play id. The client info values identify the
        /// calling application to the driver.
        /// </summary>
        void Open([In, MarshalAs(UnmanagedType.LPWStr)] string pszPnPDeviceID, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pClientInfo);
        /// <summary>
        /// The parameters carry the command key and its arguments, and the results come back as a
        /// new values object.
        /// </summary>
        void SendCommand([In] uint dwFlags, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pParameters, [MarshalAs(UnmanagedType.Interface)] out IPortableDeviceValues ppResults);
        void Content([MarshalAs(UnmanagedType.Interface)] out IPortableDeviceContent ppContent);
        void Capabilities([MarshalAs(UnmanagedType.Interface)] out IPortableDeviceCapabilities ppCapabilities);
        void Cancel();
        void Close();
        /// <summary>
        /// The returned cookie is what Unadvise needs to stop this callback. The callback stays
        /// registered until that call.
        /// </summary>
        void Advise([In] uint dwFlags, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceEventCallback pCallback, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pParameters, [MarshalAs(UnmanagedType.LPWStr)] out string ppszCookie);
        void Unadvise([In, MarshalAs(UnmanagedType.LPWStr)] string pszCookie);
    }

    [ComImport, Guid("6848F6F2-3155-4F86-B6F5-263EEEAB3143")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceValues
    {
        /// <summary>
        /// The count is passed by ref, so the caller passes an initialised uint that the call
        /// overwrites. GetAt then reads entries 0 to count minus 1.
        /// </summary>
        void GetCount([In] ref uint pcelt);
        void GetAt([In] uint index, [In, Out] ref _tagpropertykey pKey, [In, Out] ref tag_inner_PROPVARIANT pValue);
        void SetValue([In] ref _tagpropertykey key, [In] ref tag_inner_PROPVARIANT pValue);
        void GetValue([In] ref _tagpropertykey key, out tag_inner_PROPVARIANT pValue);
        void SetStringValue([In] ref _tagpropertykey key, [In, MarshalAs(UnmanagedType.LPWStr)] string Value);
        void GetStringValue([In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.LPWStr)] out string pValue);
        void SetUnsignedIntegerValue([In] ref _tagpropertykey key, [In] uint Value);
        void GetUnsignedIntegerValue([In] ref _tagpropertykey key, out uint pValue);
        void SetSignedIntegerValue([In] ref _tagpropertykey key, [In] int Value);
        void GetSignedIntegerValue([In] ref _tagpropertykey key, out int pValue);
        void SetUnsignedLargeIntegerValue([In] ref _tagpropertykey key, [In] ulong Value);
        void GetUnsignedLargeIntegerValue([In] ref _tagpropertykey key, out ulong pValue);
        void SetSignedLargeIntegerValue([In] ref _tagpropertykey key, [In] long Value);
        void GetSignedLargeIntegerValue([In] ref _tagpropertykey key, out long pValue);
        void SetFloatValue([In] ref _tagpropertykey key, [In] float Value);
        void GetFloatValue([In] ref _tagpropertykey key, out float pValue);
        void SetErrorValue([In] ref _tagpropertykey key, [In, MarshalAs(UnmanagedType.Error)] int Value);
        void GetErrorValue([In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.Error)] out int pValue);
        void SetKeyValue([In] ref _tagpropertykey key, [In] ref _tagpropertykey Value);
        void GetKeyValue([In] ref _tagpropertykey key, out _tagpropertykey pValue);
        /// <summary>
        /// Booleans travel as int: 0 is false and any other value is true.
        /// </summary>
        void SetBoolValue([In] ref _tagpropertykey key, [In] int Value);
        void GetBoolValue([In] ref _tagpropertykey key, out int pValue);
        void SetIUnknownValue([In] ref _tagpropertykey key, [In, MarshalAs(UnmanagedType.IUnknown)] object pValue);
        void GetIUnknownValue([In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.IUnknown)] out object ppValue);
        void SetGuidValue([In] ref _tagpropertykey key, [In] ref Guid Value);
        void GetGuidValue([In] ref _tagpropertykey key, out Guid pValue);
        /// <summary>
        /// The buffer goes by ref to its first byte plus a length, as in SetBufferValue(ref key,
        /// ref bytes[0], (uint)bytes.Length). An empty array has no first element and cannot be
        /// passed this way.
        /// </summary>
        void SetBufferValue([In] ref _tagpropertykey key, [In] ref byte pValue, [In] uint cbValue);
        /// <summary>
        /// The value arrives as a native pointer and byte count. The caller copies it out with
        /// Marshal.Copy and frees it with Marshal.FreeCoTaskMem.
        /// </summary>
        void GetBufferValue([In] ref _tagpropertykey key, out IntPtr ppValue, out uint pcbValue);
        void SetIPortableDeviceValuesValue([In] ref _tagpropertykey key, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pValue);
        void GetIPortableDeviceValuesValue([In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.Interface)] out IPortableDeviceValues ppValue);
        void SetIPortableDevicePropVariantCollectionValue([In] ref _tagpropertykey key, [In, MarshalAs(UnmanagedType.Interface)] IPortableDevicePropVariantCollection pValue);
        void GetIPortableDevicePropVariantCollectionValue([In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.Interface)] out IPortableDevicePropVariantCollection ppValue);
        void SetIPortableDeviceKeyCollectionValue([In] ref _tagpropertykey key, [In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceKeyCollection pValue);
        void GetIPortableDeviceKeyCollectionValue([In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.Interface)] out IPortableDeviceKeyCollection ppValue);
        /// <summary>
        /// Because it is marshalled as IUnknown, the collection arrives as a plain object, which
        /// the caller casts to the interface it needs.
        /// </summary>
        void SetIPortableDeviceValuesCollectionValue([In] ref _tagpropertykey key, [In, MarshalAs(UnmanagedType.IUnknown)] object pValue);
        void GetIPortableDeviceValuesCollectionValue([In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.IUnknown)] out object ppValue);
        void RemoveValue([In] ref _tagpropertykey key);
        void CopyValuesFromPropertyStore([In, MarshalAs(UnmanagedType.IUnknown)] object pStore);
        void CopyValuesToPropertyStore([In, MarshalAs(UnmanagedType.IUnknown)] object pStore);
        void Clear();
    }

    [ComImport, Guid("FD8878AC-D841-4D17-891C-E6829CDB6934")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceResources
    {
        void GetSupportedResources([In, MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, [MarshalAs(UnmanagedType.Interface)] out IPortableDeviceKeyCollection ppKeys);
        void GetResourceAttributes([In, MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, [In] ref _tagpropertykey key, [MarshalAs(UnmanagedType.Interface)] out IPortableDeviceValues ppResourceAttributes);
        /// <summary>
        /// dwMode selects read or write access. pdwOptimalBufferSize goes in and comes back holding
        /// the chunk size the driver suggests for the stream.
        /// </summary>
        void GetStream([In, MarshalAs(UnmanagedType.LPWStr)] string pszObjectID, [In] ref _tagpropertykey key, [In] uint dwMode, [In, Out] ref uint pdwOptimalBufferSize, [MarshalAs(UnmanagedType.Interface)] out IStream ppStream);
    }

    [ComImport, Guid("2C8C6DBF-E3DC-4061-BECC-8542E810D126")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceCapabilities
    {
        /// <summary>
        /// Only the first slot of the native interface is declared, so any further method has to be
        /// added after it, in native order.
        /// </summary>
        void GetSupportedCommands([MarshalAs(UnmanagedType.Interface)] out IPortableDeviceKeyCollection ppCommands);
    }

    [ComImport, Guid("A8792A31-F385-493C-A893-40F64EB45F6E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortableDeviceEventCallback
    {
        /// <summary>
        /// Managed code implements this interface and passes it to Advise, and the driver calls
        /// OnEvent with the values of each event.
        /// </summary>
        void OnEvent([In, MarshalAs(UnmanagedType.Interface)] IPortableDeviceValues pEventParameters);
    }

    /// <summary>
    /// The HRESULT a device gives for each object of a delete.
    /// </summary>
    public enum WpdErrorCode
    {
        /// <summary>
        /// Only success is named, but any other HRESULT still fits the int underneath the enum as
        /// an unnamed value.
        /// </summary>
        S_OK = 0
    }

    /// <summary>
    /// Matches the native PROPERTYKEY: a 16-byte format GUID followed by a 4-byte property id, 20
    /// bytes with no padding under Pack 4. It is passed by ref so that the native side receives its
    /// address.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _tagpropertykey
    {
        public Guid fmtid;
        public uint pid;
    }

    /// <summary>
    /// The value union of a PROPVARIANT: 16 bytes at the same offset, read as the type tag says.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct __MIDL___MIDL_itf_PortableDeviceApi_0001_0000_0001
    {
        /// <summary>
        /// Both fields overlap at offset 0: pointerValue reads pointer payloads such as a string's
        /// address, and longValue reads 8-byte integers. Size 16 keeps the struct as large as the
        /// native union.
        /// </summary>
        [FieldOffset(0)]
        public IntPtr pointerValue;
        [FieldOffset(0)]
        public long longValue;
    }
}

namespace PortableDeviceTypesLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A ComImport class carrying only a GUID. Writing new PortableDeviceValues() asks COM to
    /// create that class, and casting the result to IPortableDeviceValues queries it for the
    /// interface. The body stays empty because the runtime supplies the members, and the two
    /// classes below work the same way.
    /// </summary>
    [ComImport, Guid("0C15D503-D017-47CE-9016-7B3F978721CC")]
    public class PortableDeviceValues
    {
    }

    [ComImport, Guid("08A99E2F-6D6D-4B80-AF5A-BAF2BCBE4CB9")]
    public class PortableDevicePropVariantCollection
    {
    }

    [ComImport, Guid("DE2D022D-2480-43BE-97F0-D1FA2CF98F4F")]
    public class PortableDeviceKeyCollection
    {
    }
}

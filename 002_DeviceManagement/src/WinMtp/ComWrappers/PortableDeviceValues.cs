/*
 * Wraps a COM property bag of device values in typed getters and setters, keyed by PropertyKey
 * constants for responses, commands, object metadata and media tags. Each typed helper copies its
 * key into a local or parameter, because the COM calls take the key by ref, and then forwards to
 * one IPortableDeviceValues call. Requests are built by chaining setters such as SetCommand,
 * SetOperationCode and SetOperationParams, while results are read back with the Get methods.
 * Buffer helpers marshal byte arrays through task memory, and Dispose clears and releases the COM
 * object.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal class PortableDeviceValues : IDisposable
    {
        /// <summary>
        /// The parameterless constructor creates a fresh COM instance; the other constructor adopts
        /// an existing interface, which Dispose will then release.
        /// </summary>
        public PortableDeviceValues() : this((IPortableDeviceValues)new PortableDeviceValuesClass())
        {
        }

        public PortableDeviceValues(IPortableDeviceValues values)
        {
            _values = values;
        }

        /// <summary>
        /// A null field marks disposal, so every member reached through this property, Dispose
        /// included, throws ObjectDisposedException afterwards.
        /// </summary>
        public IPortableDeviceValues Values => _values ?? throw new ObjectDisposedException(nameof(_values));

        private IPortableDeviceValues _values;

        public void Dispose()
        {
            // The bag is emptied before the reference is released, and the field is nulled last so
            // later access fails fast.
            Values.Clear();
            Marshal.ReleaseComObject(Values);
            _values = null;
        }

        public Mtp.ResponseCode GetResponseCode()
                        => (Mtp.ResponseCode)GetUnsignedIntegerValue(PropertyKey.WPD_PROPERTY_RESPONSE_CODE);

        public Guid GetContentType()
        {
            PropertyKey key = PropertyKey.WPD_OBJECT_CONTENT_TYPE;
            Values.GetGuidValue(ref key, out Guid result);
            return result;
        }

        public string GetName() => GetStringValue(PropertyKey.WPD_OBJECT_NAME);

        public string GetOriginalFileName() => GetStringValue(PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME);

        /// <summary>
        /// A command key is split in two: its fmtid is stored as the command category GUID and its
        /// pid as the command ID, so both parts must be set for the request to name the command.
        /// </summary>
        public void SetCommand(PropertyKey command)
        {
            PropertyKey key = PropertyKey.WPD_PROPERTY_COMMON_COMMAND_CATEGORY;
            Guid category = command.fmtid;
            Values.SetGuidValue(ref key, ref category);
            SetUnsignedIntegerValue(PropertyKey.WPD_PROPERTY_COMMON_COMMAND_ID, command.pid);
        }

        /// <summary>
        /// The opcode is narrowed to ushort and then widened to uint for storage, so only its low
        /// 16 bits are kept.
        /// </summary>
        public void SetOperationCode(Mtp.OpCode opCode) => SetUnsignedIntegerValue(PropertyKey.WPD_PROPERTY_OPERATION_CODE, (ushort)opCode);

        public void SetOperationParams(PortableDevicePropVariantCollection parameters) => SetIPortableDevicePropVariantCollectionValue(PropertyKey.WPD_PROPERTY_OPERATION_PARAMS, parameters.Collection);

        public void SetParent(Mtp.MtpFolder folder) => SetStringValue(PropertyKey.WPD_OBJECT_PARENT_ID, folder.GetStringId());

        public void SetName(string name) => SetStringValue(PropertyKey.WPD_OBJECT_NAME, name);

        public void SetContentType(Guid contentType)
        {
            PropertyKey key = PropertyKey.WPD_OBJECT_CONTENT_TYPE;
            Values.SetGuidValue(ref key, ref contentType);
        }

        public void SetOriginalFileName(string value) => SetStringValue(PropertyKey.WPD_OBJECT_ORIGINAL_FILE_NAME, value);

        public void SetSize(ulong size)
        {
            PropertyKey key = PropertyKey.WPD_OBJECT_SIZE;
            Values.SetUnsignedLargeIntegerValue(ref key, size);
        }

        /// <summary>
        /// The object ID arrives as a string and is converted to a numeric ID by
        /// MtpNode.GetIntegerId.
        /// </summary>
        public uint GetObjectId() => Mtp.MtpNode.GetIntegerId(GetStringValue(PropertyKey.WPD_OBJECT_ID));

        public string GetObjectParentId() => GetStringValue(PropertyKey.WPD_OBJECT_PARENT_ID);

        public Guid GetEventId()
        {
            PropertyKey key = PropertyKey.WPD_EVENT_PARAMETER_EVENT_ID;
            Values.GetGuidValue(ref key, out Guid result);
            return result;
        }

        public ulong GetObjectSize() => GetUnsignedLargeIntegerValue(PropertyKey.WPD_OBJECT_SIZE);

        public uint GetStorageId() => Mtp.MtpNode.GetIntegerId(GetStringValue(PropertyKey.WPD_OBJECT_CONTAINER_FUNCTIONAL_OBJECT_ID));

        public string GetAlbum() => GetStringValue(PropertyKey.WPD_MUSIC_ALBUM);

        public TimeSpan GetDuration()
        {
            PropertyKey key = PropertyKey.WPD_MEDIA_DURATION;
            Values.GetSignedLargeIntegerValue(ref key, out long ms);
            // The stored signed value is read as milliseconds, so 1500 becomes a TimeSpan of 1.5
            // seconds.
            return TimeSpan.FromMilliseconds(ms);
        }
        public uint GetTrackNumber() => GetUnsignedIntegerValue(PropertyKey.WPD_MUSIC_TRACK);
        public string GetArtist() => GetStringValue(PropertyKey.WPD_MEDIA_ARTIST);
        public string GetGenre() => GetStringValue(PropertyKey.WPD_MEDIA_GENRE);

        public void SetStringValue(PropertyKey key, string Value)
        {
            Values.SetStringValue(ref key, Value);
        }

        public string GetStringValue(PropertyKey key)
        {
            Values.GetStringValue(ref key, out string result);
            return result;
        }

        public void SetUnsignedIntegerValue(PropertyKey key, uint Value)
        {
            Values.SetUnsignedIntegerValue(ref key, Value);
        }

        public uint GetUnsignedIntegerValue(PropertyKey key)
        {
            Values.GetUnsignedIntegerValue(ref key, out uint result);
            return result;
        }

        public ulong GetUnsignedLargeIntegerValue(PropertyKey key)
        {
            Values.GetUnsignedLargeIntegerValue(ref key, out ulong result);
            return result;
        }

        public void SetBufferValue(PropertyKey key, IntPtr pValue, uint cbValue)
        {
            Values.SetBufferValue(ref key, pValue, cbValue);
        }

        public void SetBufferValue(PropertyKey key, byte[] bytes)
        {
            // The unmanaged copy lives only for the duration of the SetBufferValue call and is
            // freed in finally even if the call throws.
            IntPtr ptr = Marshal.AllocCoTaskMem(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, ptr, bytes.Length);
                Values.SetBufferValue(ref key, ptr, (uint)bytes.Length);
            }
            finally
            {
                Marshal.FreeCoTaskMem(ptr);
            }
        }

        public byte[] GetBufferValue(PropertyKey key)
        {
            IntPtr ptr = IntPtr.Zero;
            try
            {
                // The COM call allocates the buffer and returns its length; it is copied into a
                // managed array of exactly that length.
                Values.GetBufferValue(ref key, out ptr, out uint byteLength);
                
                byte[] bytes = new byte[byteLength];
                Marshal.Copy(ptr, bytes, 0, bytes.Length);
                return bytes;
            }
            finally
            {
                // If GetBufferValue throws before assigning ptr, it is still IntPtr.Zero, and
                // freeing a zero pointer does nothing.
                Marshal.FreeCoTaskMem(ptr);
            }
        }

        public void SetIPortableDeviceValuesValue(PropertyKey key, PortableDeviceValues pValue)
        {
            // The inner interface of the other wrapper is passed, so that wrapper must not already
            // be disposed.
            Values.SetIPortableDeviceValuesValue(ref key, pValue.Values);
        }

        public void SetIPortableDevicePropVariantCollectionValue(PropertyKey key, IPortableDevicePropVariantCollection pValue)
        {
            Values.SetIPortableDevicePropVariantCollectionValue(ref key, pValue);
        }

        public PortableDevicePropVariantCollection GetIPortableDevicePropVariantCollectionValue(PropertyKey key)
        {
            Values.GetIPortableDevicePropVariantCollectionValue(ref key, out IPortableDevicePropVariantCollection value);
            // The returned interface is wrapped in a new PortableDevicePropVariantCollection for
            // typed access.
            return new PortableDevicePropVariantCollection(value);
        }

        public void Clear() => Values.Clear();
    }
}

/*
 * Reads one portable-device object's properties in a single batch and hands them out as typed .NET
 * values. A static constructor builds one shared key collection once; each instance passes that
 * collection and an object ID to GetValues and keeps the returned value bag until Dispose clears
 * and releases it. GetValue picks a typed getter from the requested type, falls back to converting
 * the raw PROPVARIANT, and turns any failure or type mismatch into the caller's default.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using PortableDeviceApiLib;
using PortableDeviceTypesLib;
using Dorleren.Omt.Device.IO.DotNet.Tree;

namespace Dorleren.Omt.Device.PortableDeviceLib
{
    public class PortableDeviceValuesUtil : IDisposable
    {
        // Properties to request when enumerating the objects.
        private static readonly IPortableDeviceKeyCollection MediaPropKeys;

        /// <summary>
        /// Runs once before first use, and every instance requests exactly this key set, so a
        /// property not added here is never fetched and GetValue returns the default for it.
        /// </summary>
        static PortableDeviceValuesUtil()
        {
            MediaPropKeys = (IPortableDeviceKeyCollection)new PortableDeviceKeyCollection();
            AddKey(PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME);
            AddKey(PortableDevicePKeys.WPD_OBJECT_SIZE);
            AddKey(PortableDevicePKeys.WPD_OBJECT_DATE_MODIFIED);
            AddKey(PortableDevicePKeys.WPD_OBJECT_NAME);

            AddKey(PortableDevicePKeys.WPD_MEDIA_ARTIST);
            AddKey(PortableDevicePKeys.WPD_MEDIA_GENRE);
            AddKey(PortableDevicePKeys.WPD_MEDIA_DURATION);
            AddKey(PortableDevicePKeys.WPD_MUSIC_ALBUM);
            AddKey(PortableDevicePKeys.WPD_MUSIC_TRACK);

            AddKey(PortableDevicePKeys.WPD_OBJECT_CONTENT_TYPE);
            AddKey(PortableDevicePKeys.WPD_STORAGE_TYPE);
            AddKey(PortableDevicePKeys.WPD_OBJECT_DATE_CREATED);
            AddKey(PortableDevicePKeys.WPD_STORAGE_FREE_SPACE_IN_BYTES);
            AddKey(PortableDevicePKeys.WPD_STORAGE_CAPACITY);
            AddKey(PortableDevicePKeys.WPD_MEDIA_TITLE);
            AddKey(PortableDevicePKeys.WPD_OBJECT_REFERENCES);
        }

        /// <summary>
        /// Add needs a ref argument, so the key arrives as a parameter that can be passed by
        /// reference.
        /// </summary>
        private static void AddKey(_tagpropertykey key)
        {
            MediaPropKeys.Add(ref key);
        }

        public PortableDeviceValuesUtil(IPortableDeviceProperties properties, string objectId)
        {
            IPortableDeviceKeyCollection all = MediaPropKeys;

            // Fetches all keys in one call; the resulting bag is the only state the getters read.
            properties.GetValues(objectId, all, out m_values);
        }

        /// <summary>
        /// Empties the bag and drops the runtime's reference to it; GetValue must not be called
        /// afterwards, because m_values still points to the released object.
        /// </summary>
        public void Dispose()
        {
            if (m_values != null)
            {
                m_values.Clear();
                Marshal.ReleaseComObject(m_values);
            }
        }

        /// <summary>
        /// Swallows every exception, such as a missing key or a value the device stored as another
        /// type, so a caller cannot tell an absent property from one that equals defaultValue; for
        /// example, GetValue&lt;ulong&gt;(WPD_OBJECT_SIZE, 0) returns 0 when the size is missing.
        /// </summary>
        public T GetValue<T>(_tagpropertykey key, T defaultValue = default(T))
        {
            try
            {
                var val = GetValueImpl<T>(key);
                // The is check is false for null, so a null string yields defaultValue rather than
                // null.
                if (val is T)
                    return (T)val;
            }
            catch
            {
            }
            return defaultValue;
        }

        /// <summary>
        /// T is compared exactly, so a nullable type or object skips every typed getter and reaches
        /// the PROPVARIANT path.
        /// </summary>
        private object GetValueImpl<T>(_tagpropertykey key)
        {
            Type t = typeof(T);
            if (t == typeof(string))
            {
                String str;
                m_values.GetStringValue(ref key, out str);
                return str;
            }
            if (t == typeof(uint))
            {
                UInt32 valIn;
                m_values.GetUnsignedIntegerValue(ref key, out valIn);
                return valIn;
            }
            if (t == typeof(int))
            {
                Int32 valIn;
                m_values.GetSignedIntegerValue(ref key, out valIn);
                return valIn;
            }
            if (t == typeof(ulong))
            {
                UInt64 valIn;
                m_values.GetUnsignedLargeIntegerValue(ref key, out valIn);
                return valIn;
            }
            if (t == typeof(long))
            {
                Int64 valIn;
                m_values.GetSignedLargeIntegerValue(ref key, out valIn);
                return valIn;
            }
            if (t == typeof(Guid))
            {
                Guid valIn;
                m_values.GetGuidValue(ref key, out valIn);
                return valIn;
            }
            // Only IList<string> itself matches; asking for List<string> takes the generic path
            // instead. Each element is read as a string, and the collection is released once
            // copied.
            if (t == typeof(IList<string>))
            {
                IPortableDevicePropVariantCollection col;
                m_values.GetIPortableDevicePropVariantCollectionValue(ref key, out col);
                UInt32 count = 0;
                col.GetCount(ref count);
                var val = new List<string>();
                for (UInt32 i = 0; i < count; ++i)
                {
                    tag_inner_PROPVARIANT variant = new tag_inner_PROPVARIANT();
                    col.GetAt(i, ref variant);
                    string str = PropVariant.GetValue<string>(variant);
                    val.Add(str);
                }
                Marshal.ReleaseComObject(col);
                return val;
            }
            // Any other T is left to PropVariant.GetValue to convert from the raw variant.
            tag_inner_PROPVARIANT pv;
            m_values.GetValue(ref key, out pv);
            return PropVariant.GetValue<T>(pv);
        }

        // Object Properties
        private readonly IPortableDeviceValues m_values;
    }
}

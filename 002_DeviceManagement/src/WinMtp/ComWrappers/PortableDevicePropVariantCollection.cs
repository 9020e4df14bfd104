/*
 * Wraps one native PROPVARIANT collection and releases it on Dispose. The params constructor
 * creates an empty native collection and adds each value in argument order. The other constructor
 * adopts a collection returned by the device. GetCount, Get<T> and Add all go through Collection,
 * which throws ObjectDisposedException once Dispose has cleared the field.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceManagement.WinMtp.ComWrappers
{
    /// <summary>
    /// Owns an IPortableDevicePropVariantCollection: a new empty one, one filled with the given
    /// values, or one the device returned.
    /// </summary>
    internal class PortableDevicePropVariantCollection : IDisposable
    {
        private IPortableDevicePropVariantCollection _collection;

        /// <summary>
        /// With no arguments the new native collection is simply left empty.
        /// </summary>
        public PortableDevicePropVariantCollection(params object[] values)
            : this((IPortableDevicePropVariantCollection)new PortableDevicePropVariantCollectionClass())
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }

        public PortableDevicePropVariantCollection(IPortableDevicePropVariantCollection collection)
        {
            _collection = collection;
        }

        public IPortableDevicePropVariantCollection Collection => _collection ?? throw new ObjectDisposedException(nameof(_collection));

        public void Add(object value)
        {
            // The value is wrapped in a PropVariant and passed by ref to the native Add.
            var variant = new PropVariant(value);
            Collection.Add(ref variant);
        }

        public uint GetCount()
        {
            Collection.GetCount(out uint count);
            return count;
        }

        public T Get<T>(uint index)
        {
            Collection.GetAt(index, out PropVariant variant);
            // The element is fetched by index and converted with PropVariant.As<T>, so T must
            // match what the device stored.
            return variant.As<T>();
        }

        public void Dispose()
        {
            Marshal.ReleaseComObject(Collection);
            _collection = null;
        }
    }
}

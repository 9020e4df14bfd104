/*
 * Builds a COM key collection from the given property keys, in order, for selecting which
 * properties a read returns; Dispose clears the collection and releases it.
 */
using System;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal class PortableDeviceKeyCollection : IDisposable
    {
        private IPortableDeviceKeyCollection _collection;

        public PortableDeviceKeyCollection(
            params PropertyKey[] keys)
        {
            _collection = new PortableDeviceKeyCollectionClass();
            foreach (var key in keys)
            {
                // Add takes the key by ref, and a foreach variable cannot be passed by ref, so the
                // key is copied first.
                var k = key;
                _collection.Add(ref k);
            }
        }

        public IPortableDeviceKeyCollection Collection => _collection ?? throw new ObjectDisposedException(nameof(_collection));

        public void Dispose()
        {
            Collection.Clear();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(Collection);
            _collection = null; // consumer should not call Dispose() again
        }
    }
}

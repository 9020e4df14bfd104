/*
 * Wraps a COM enumerator of object IDs so it can be read with foreach and released once.
 * GetEnumerable is lazy: it asks Next for one ID at a time and stops at the first null ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal class EnumPortableDeviceObjectIDs : IDisposable
    {
        private IEnumPortableDeviceObjectIDs _ids;

        public EnumPortableDeviceObjectIDs(IEnumPortableDeviceObjectIDs ids)
        {
            _ids = ids;
        }

        /// <summary>
        /// Throws after Dispose has cleared the field, including partway through an enumeration.
        /// </summary>
        private IEnumPortableDeviceObjectIDs Ids => _ids ?? throw new ObjectDisposedException(nameof(_ids));

        public void Dispose()
        {
            Marshal.ReleaseComObject(_ids);
            _ids = null;
        }

        public IEnumerable<string> GetEnumerable()
        {
            Ids.Next(1, out string id, out _);
            while (id != null)
            {
                yield return id;
                Ids.Next(1, out id, out _);
            }
        }
    }
}

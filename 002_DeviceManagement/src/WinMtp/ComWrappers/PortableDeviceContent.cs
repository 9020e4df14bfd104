/*
 * Wraps a device's content interface: listing a folder's children, creating and deleting objects,
 * and handing out the properties and transfer interfaces as their own wrappers. Object ids cross
 * the COM boundary as strings and are converted to and from integer ids through MtpNode. Every
 * wrapper returned here owns its COM object and must be disposed by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceManagement.Mtp;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal class PortableDeviceContent : IDisposable
    {
        private IPortableDeviceContent _content;

        public PortableDeviceContent(IPortableDeviceContent content)
        {
            _content = content;
        }

        private IPortableDeviceContent Content => _content ?? throw new ObjectDisposedException(nameof(_content));

        public void Dispose()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(Content);
            _content = null;
        }

        /// <summary>
        /// Returns the integer ids of the folder's direct children; because a set is used, repeated
        /// ids collapse into one.
        /// </summary>
        public HashSet<uint> EnumObjects(MtpFolder folder)
        {
            Content.EnumObjects(0, folder.GetStringId(), null, out IEnumPortableDeviceObjectIDs enumerator);
            using var idEnumerator = new EnumPortableDeviceObjectIDs(enumerator);
            return new HashSet<uint>(idEnumerator.GetEnumerable().Select(MtpNode.GetIntegerId));
        }

        public PortableDeviceProperties Properties()
        {
            Content.Properties(out IPortableDeviceProperties properties);
            return new PortableDeviceProperties(properties);
        }

        public PortableDeviceResources Transfer()
        {
            Content.Transfer(out IPortableDeviceResources resources);
            return new PortableDeviceResources(resources);
        }

        /// <summary>
        /// Creates an object from properties alone and returns its id converted to an integer.
        /// </summary>
        public uint CreateObjectWithPropertiesOnly(PortableDeviceValues pValues)
        {
            Content.CreateObjectWithPropertiesOnly(pValues.Values, out string pszObjectID);
            return MtpNode.GetIntegerId(pszObjectID);
        }

        /// <summary>
        /// Creates the object and returns a stream for writing its data; the optimal write buffer
        /// size reported by the device is discarded.
        /// </summary>
        public MtpStream OpenWrite(PortableDeviceValues pValues)
        {
            string cookie = null;
            Content.CreateObjectWithPropertiesAndData(pValues.Values, out Windows.Win32.System.Com.IStream stream, out uint optimalWriteBufferSize, ref cookie);
            return new MtpStream(stream, System.IO.FileAccess.Write, null);
        }

        public WpdErrorCode Delete(MtpNode node)
        {
            return Delete(node.Id);
        }

        /// <summary>
        /// Deletes a single object and returns the result at index 0, the only entry because only
        /// one id was added.
        /// </summary>
        public WpdErrorCode Delete(uint handle)
        {
            using var objectsToDelete = new PortableDevicePropVariantCollection();
            objectsToDelete.Add(MtpNode.GetStringId(handle));
            Content.Delete(0, objectsToDelete.Collection, out IPortableDevicePropVariantCollection results);
            using var resultsCol = new PortableDevicePropVariantCollection(results);
            return resultsCol.Get<WpdErrorCode>(0);
        }
    }
}

/*
 * Opens read streams over a device object's data, either its default resource or its thumbnail.
 * OpenReadResource first asks for the resource's total size and then opens the stream, so the
 * returned MtpStream knows its length. Integer ids are converted to strings through MtpNode.
 */
using System;
using DeviceManagement.Mtp;
using Windows.Win32.System.Com;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal sealed class PortableDeviceResources : IDisposable
    {
        private IPortableDeviceResources _resources;

        public PortableDeviceResources(IPortableDeviceResources resources)
        {
            _resources = resources;
        }

        private IPortableDeviceResources Resources => _resources ?? throw new ObjectDisposedException(nameof(_resources));

        public void Dispose()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(_resources);
            _resources = null;
        }

        public PortableDeviceValues GetResourceAttributes(string pszObjectId, PropertyKey key)
        {
            Resources.GetResourceAttributes(pszObjectId, ref key, out IPortableDeviceValues attributes);
            return new PortableDeviceValues(attributes);
        }

        public MtpStream OpenRead(MtpFile file)
        {
            return OpenReadResource(file.Id, PropertyKey.WPD_RESOURCE_DEFAULT);
        }

        public MtpStream OpenRead(uint objectId)
        {
            return OpenReadResource(objectId, PropertyKey.WPD_RESOURCE_DEFAULT);
        }

        public MtpStream OpenReadThumbnail(uint objectId)
        {
            return OpenReadResource(objectId, PropertyKey.WPD_RESOURCE_THUMBNAIL);
        }

        private MtpStream OpenReadResource(uint objectId, PropertyKey key)
        {
            string stringId = MtpNode.GetStringId(objectId);
            using var attributes = GetResourceAttributes(stringId, key);
            // The unsigned total size is cast to long before it is handed to the stream.
            long size = (long)attributes.GetUnsignedLargeIntegerValue(PropertyKey.WPD_RESOURCE_ATTRIBUTE_TOTAL_SIZE);

            uint optimalReadBufferSize = 0;
            // Access mode 0 is STGM_READ; the buffer size the device writes into
            // optimalReadBufferSize is not used.
            Resources.GetStream(stringId, ref key, 0, ref optimalReadBufferSize, out IStream stream);
            return new MtpStream(stream, System.IO.FileAccess.Read, size);
        }
    }
}

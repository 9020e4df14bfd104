using PortableDeviceApiLib;
using Dorleren.Omt.Device.PortableDeviceLib;
using System;
using MTPException = DeviceManagement.WinMtp.Util.MtpException;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// An implementation of <see cref="IRoot{InternalRootContent}" /> for 'internal' content references (i.e. device memory).
    /// </summary>
    internal class InternalRoot : IRoot<InternalRootContent>
    {
        /// <summary>
        /// Cached after the first successful lookup; stays null while the device reports no object
        /// below "DEVICE", so each later read retries the enumeration.
        /// </summary>
        private InternalRootContent m_rootNode;

        /// <inheritdoc />
        public InternalRootContent RootNode
        {
            get
            {
                if (m_rootNode != null)
                {
                    return m_rootNode;
                }

                IPortableDeviceContent content;

                // Only a NullReferenceException from the content call is turned into an
                // MTPException; COM failures pass through unchanged.
                try
                {
                    Device.Content(out content);
                }
                catch (NullReferenceException)
                {
                    throw new MTPException("Unable to get content of the device");
                }

                // only the first object below the 'DEVICE' root is used
                IEnumPortableDeviceObjectIDs objEnum;
                content.EnumObjects(0u, "DEVICE", null, out objEnum);
                string curID;
                uint fetchedNum = 0u;
                // Asks for one object ID; fetchedNum comes back 0 when the device has none,
                // leaving curID unusable.
                objEnum.Next(1, out curID, ref fetchedNum);

                if (fetchedNum > 0u)
                {
                    // The node receives the same content object and device, so every child built
                    // below it shares this one IPortableDeviceContent.
                    m_rootNode = new InternalRootContent(curID, content, Device);
                }

                return m_rootNode;
            }
        }

        /// <inheritdoc />
        public IPortableDevice Device { get; }

        /// <summary>
        /// Named Constructor creates a <see cref="InternalRoot" /> for the specified <paramref name="device" />.
        /// </summary>
        /// <param name="device">The device.</param>
        internal InternalRoot(IPortableDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            Device = device;
        }
    }
}

/*
 * Finds a storage object directly under a portable device's "DEVICE" object and wraps it as the
 * tree root. The lookup runs on the first read of RootNode, matching each child's Name against the
 * stored name, and its result is cached even when it is null.
 */
using System;

using PortableDeviceApiLib;

using Dorleren.Omt.Device.PortableDeviceLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    internal class SDRoot : IRoot<SDRootContent>
    {
        #region Members

        /// <summary>
        /// Compared case-sensitively with each child's Name; if null, empty or whitespace, the
        /// first child examined is accepted.
        /// </summary>
        private readonly string m_sdCardId;
        private SDRootContent m_root;
        private bool m_initialized;

        #endregion

        #region Properties

        public SDRootContent RootNode
        {
            get
            {
                if(m_initialized)
                {
                    return m_root;
                }

                //first locate my object's definition
                IPortableDeviceContent pdc;
                Device.Content(out pdc);

                IEnumPortableDeviceObjectIDs childIDs;
                pdc.EnumObjects(0, "DEVICE", null, out childIDs);

                string objId;
                uint fetched = 0;

                //fetch the first child; should be "DEVICE"
                childIDs.Next(1, out objId, ref fetched);

                // Each pass fetches the next ID before testing it, so the object from the first
                // call is never examined. If that call returns nothing, or no later child matches,
                // m_root stays null and is still cached by m_initialized.
                while(fetched > 0)
                {
                    childIDs.Next(1, out objId, ref fetched);
                    if(fetched > 0)
                    {
                        var props = objId.PropertiesFromContent(ref pdc);
                        if(String.IsNullOrWhiteSpace(m_sdCardId) || props.Name.Equals(m_sdCardId))
                        {
                            m_root = new SDRootContent(objId, pdc);
                            break;
                        }
                    }
                }

                m_initialized = true;

                return m_root;
            }
        }

        public IPortableDevice Device { get; private set; }

        #endregion

        #region ctors / Initializers

        public SDRoot(IPortableDevice device, string sdCardId)
        {
            if(device == null)
                throw new ArgumentNullException("device");

            Device = device;
            m_sdCardId = sdCardId;
        }

        #endregion
    }
}

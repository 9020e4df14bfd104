/*
 * Models a device object reached by numeric ID, as listed by the device's protected-object query,
 * and loads its children lazily into a cache. Loading and Reset run under one static lock shared
 * by all instances, with IsTraversed checked both before and inside it. A container's children are
 * the regular enumeration followed by its protected objects, each wrapped through
 * CreateNodeContent with the same storage volume ID; a non-container gets an empty list. The
 * factory reads properties through the parent's content and returns null when the name can't be
 * joined to the parent's path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorleren.Omt.Device.PortableDeviceLib;
using PortableDeviceApiLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// A 'filtered' traversal node. Can only traverse the nodes which its managing device can access.
    /// </summary>
    internal class ProtectedNodeContent : INodeContent
    {
        private readonly IPortableDeviceContent m_content;
        private readonly IPortableDevice m_device;
        /// <summary>
        /// Numeric object ID; ID renders it with ToStringID, and it is the parent ID passed to
        /// GetProtectedObjects when children are loaded.
        /// </summary>
        private readonly uint m_id;
        private readonly string m_name;
        private readonly string m_filePath;
        private readonly Guid m_contentType;
        private readonly ulong m_size;
        /// <summary>
        /// Passed unchanged to every child load and to every protected descendant.
        /// </summary>
        private readonly string m_storageVolID;
        private INodeContent m_parent;
        private LinkedList<INodeContent> m_children;
        private bool IsTraversed { get; set; }

        /// <inheritdoc />
        public INodeContent Parent { get { return m_parent; } }

        /// <inheritdoc />
        public IEnumerable<INodeContent> Children
        {
            get {
                // Lock-free fast path for nodes already loaded.
                if (IsTraversed)
                {
                    return m_children == null
                        ? Enumerable.Empty<INodeContent>()
                        : m_children.AsEnumerable();
                }

                lock (m_lockObject)
                {
                    // Checked again because another thread may have finished loading while this
                    // one waited.
                    if (IsTraversed)
                    {
                        return m_children == null
                            ? Enumerable.Empty<INodeContent>()
                            : m_children.AsEnumerable();
                    }

                    var children = new LinkedList<INodeContent>();

                    // A non-container still gets an empty, cached list, so later reads skip the
                    // device.
                    if (this.IsContainer())
                    {
                        foreach (var node in this.GetChildEnumerator(m_device, m_storageVolID))
                        {
                            children.AddLast(node);
                        }

                        // add the specified protected content
                        foreach (var nId in m_device.GetProtectedObjects(m_id, m_storageVolID))
                        {
                            var nodeContent = CreateNodeContent(nId, m_device, this, m_storageVolID);

                            // Children whose names can't be joined into a path are left out.
                            if (nodeContent != null)
                            {
                                children.AddLast(nodeContent);
                            }
                        }
                    }

                    // m_children is assigned before IsTraversed is set; the check at the top reads
                    // the flag first and then the list.
                    m_children = children;
                    IsTraversed = true;
                    return children.AsEnumerable();
                }
            }
        }

        /// <inheritdoc />
        public string FilePath { get { return m_filePath; } }

        /// <inheritdoc />
        public string ID { get { return m_id.ToStringID(); } }

        /// <inheritdoc />
        public IPortableDeviceContent Content { get { return m_content; } }

        /// <inheritdoc />
        public Guid ContentType { get { return m_contentType; } }

        /// <inheritdoc />
        public ulong Size { get { return m_size; } }


        private static readonly object m_lockObject = new object();

        /// <summary>
        /// Named Constructor for <see cref="ProtectedNodeContent" />.
        /// </summary>
        /// <param name="objectID">The object identifier.</param>
        /// <param name="pDevice">The pDevice.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="storageVolID">The storageVolID.</param>
        /// <returns>
        /// A <see cref="ProtectedNodeContent" />
        /// </returns>
        public static ProtectedNodeContent CreateNodeContent(
            uint objectID,
            IPortableDevice pDevice,
            INodeContent parent,
            string storageVolID)
        {
            var pContent = parent.Content;
            // The numeric ID is turned into its string form for the property lookup; pContent is a
            // local because a property can't be passed by ref.
            var properties = objectID.ToStringID().PropertiesFromContent(ref pContent);
            var name = properties.Name ?? string.Empty;
            var contentType = properties.ContentType;
            string fPath;

            try
            {
                fPath = Path.Combine(parent.FilePath, name);
            }
            catch (ArgumentException)
            {
                // ArgumentException also covers a null parent FilePath, since
                // ArgumentNullException derives from it.
                return null;
            }

            return new ProtectedNodeContent(objectID, pDevice, parent, name, contentType, fPath, storageVolID, properties.Size);
        }

        private ProtectedNodeContent(
            uint objectID,
            IPortableDevice pDevice,
            INodeContent parent,
            string name,
            Guid contentType,
            string filePath,
            string storageVolID,
            ulong size)
        {
            if (pDevice == null)
            {
                throw new ArgumentNullException("pDevice");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            m_id = objectID;
            m_storageVolID = storageVolID;
            m_device = pDevice;
            m_parent = parent;
            m_content = parent.Content;
            m_name = name;
            m_contentType = contentType;
            m_filePath = filePath;
            m_size = size;
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Taking the same lock keeps a reset from landing in the middle of a load on any
            // instance.
            lock (m_lockObject)
            {
                IsTraversed = false;
                m_children = null;
            }
        }
    }
}

using PortableDeviceApiLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.PortableDeviceLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// Represents a root node type for 'internal' device memory which also exposes the device's protected content.
    /// </summary>
    /// <seealso cref="INodeContent" />
    internal class InternalRootContent : INodeContent
    {
        private readonly string m_storageId;
        private readonly IPortableDeviceContent m_content;
        private LinkedList<INodeContent> m_children;
        private readonly Guid m_contentType;
        private readonly IPortableDevice m_device;
        private readonly ulong m_size;

        /// <inheritdoc />
        public INodeContent Parent { get { return null; } }

        /// <inheritdoc />
        public IEnumerable<INodeContent> Children
        {
            get {
                if (IsTraversed)
                {
                    var current = m_children;
                    return current == null
                        ? Enumerable.Empty<INodeContent>()
                        : current.AsEnumerable();
                }

                // The lock is static, so child loading in every InternalRootContent instance is
                // serialized. The IsTraversed check above runs outside it, so it is repeated here and
                // the list is built locally and published only once complete.
                lock (m_lockObject)
                {
                    if (IsTraversed && m_children != null)
                    {
                        return m_children.AsEnumerable();
                    }

                    var children = new LinkedList<INodeContent>();

                    foreach (var node in this.GetChildEnumerator(m_device, m_storageId))
                    {
                        children.AddLast(node);
                    }

                    // add the specified protected content
                    foreach (var nId in m_device.GetProtectedObjects(ProtectedRootObjectID, m_storageId))
                    {
                        var nodeContent = ProtectedNodeContent.CreateNodeContent(nId, m_device, this, m_storageId);

                        // Null means the name could not be combined into a path; such objects are
                        // skipped.
                        if (nodeContent != null)
                        {
                            // AddFirst puts protected items at the front in reverse of their
                            // returned order; the TreeEnumerator, being LIFO, then visits them
                            // after the ordinary children.
                            children.AddFirst(nodeContent);
                        }
                    }

                    m_children = children;
                    IsTraversed = true;

                    return children.AsEnumerable();
                }
            }
        }

        /// <inheritdoc />
        public string FilePath { get { return string.Empty; } }

        /// <inheritdoc />
        public string ID { get { return m_storageId; } }

        /// <inheritdoc />
        public IPortableDeviceContent Content { get { return m_content; } }

        /// <inheritdoc />
        public Guid ContentType { get { return m_contentType; } }

        /// <inheritdoc />
        public ulong Size { get { return m_size; } }

        private bool IsTraversed { get; set; }

        private static readonly object m_lockObject = new object();
        private const uint ProtectedRootObjectID = 0xFFFFFFFF;

        /// <summary>
        /// Constructs a <see cref="InternalRootContent" /> object aware of restricted principles.
        /// </summary>
        /// <param name="objectID">
        /// The object ID; cannot be null or empty.
        /// </param>
        /// <param name="pContent">
        /// An initialized <see cref="IPortableDeviceContent" /> object used to retrieve properties of the specified ID; cannot be null.
        /// </param>
        /// <param name="device">
        /// Required for naming protected object traversal; cannot be null.
        /// </param>
        public InternalRootContent(string objectID, IPortableDeviceContent pContent, IPortableDevice device)
        {
            if (string.IsNullOrWhiteSpace(objectID))
            {
                throw new ArgumentException(
                    string.Format("Invalid objectID; cannot be {0}", objectID == null ? "null" : "emtpy"),
                    "objectID");
            }

            if (pContent == null)
            {
                throw new ArgumentNullException("pContent");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            m_storageId = objectID;
            m_content = pContent;
            m_device = device;

            // Uses the local pContent by ref, so m_content keeps the original reference even if
            // the helper replaces it.
            var properties = objectID.PropertiesFromContent(ref pContent);

            m_contentType = properties.ContentType;
            m_size = properties.Size;
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Same static lock as Children, so a reset never runs while another thread is filling
            // a list.
            lock (m_lockObject)
            {
                IsTraversed = false;
                m_children = null;
            }
        }
    }
}

using PortableDeviceApiLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.PortableDeviceLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// Implements a root node type for 'auxillary' device memory. Delays traversal in the child nodes of this folder until iteration.
    /// </summary>
    internal class AuxRootContent : INodeContent
    {
        private readonly string m_id;
        private readonly IPortableDeviceContent m_content;
        private LinkedList<INodeContent> m_children;
        private readonly Guid m_contentType;
        private readonly ulong m_size;

        /// <inheritdoc />
        public INodeContent Parent { get { return null; } }

        /// <inheritdoc />
        public IEnumerable<INodeContent> Children
        {
            get {
                // A traversed node with a null list reports no children rather than null, so
                // callers can always enumerate the result.
                if (IsTraversed)
                {
                    return m_children == null
                        ? Enumerable.Empty<INodeContent>()
                        : m_children.AsEnumerable();
                }

                // The list is assigned before it is filled, so a failure while enumerating leaves
                // a partial list with IsTraversed still false, and the next read rebuilds it from
                // scratch.
                m_children = new LinkedList<INodeContent>();

                foreach (var node in this.GetChildEnumerator())
                {
                    m_children.AddLast(node);
                }

                IsTraversed = true;
                return m_children.AsEnumerable();
            }
        }

        /// <inheritdoc />
        public string FilePath { get { return string.Empty; } }

        /// <inheritdoc />
        public string ID { get { return m_id; } }

        /// <inheritdoc />
        public IPortableDeviceContent Content { get { return m_content; } }

        /// <inheritdoc />
        public Guid ContentType { get { return m_contentType; } }

        /// <inheritdoc />
        public ulong Size { get { return m_size; } }

        private bool IsTraversed { get; set; }

        /// <summary>
        /// Constructs a <see cref="AuxRootContent" /> object from the specified ID and <see cref="IPortableDeviceContent" /> object.
        /// </summary>
        /// <param name="objectID">
        /// The object ID; cannot be null or empty.
        /// </param>
        /// <param name="pContent">
        /// An initialized <see cref="IPortableDeviceContent" /> object used to retrieve properties of the specified ID; cannot be null.
        /// </param>
        public AuxRootContent(string objectID, IPortableDeviceContent pContent)
        {
            // Whitespace-only IDs are rejected as well; the message calls anything that is not
            // null "emtpy".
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

            m_id = objectID;
            m_content = pContent;

            // Passed by ref, so the helper may swap m_content for another content object before
            // the properties are read.
            var properties = objectID.PropertiesFromContent(ref m_content);

            m_contentType = properties.ContentType;
            m_size = properties.Size;
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Clearing both forces the next Children read to query the device again.
            IsTraversed = false;
            m_children = null;
        }
    }
}

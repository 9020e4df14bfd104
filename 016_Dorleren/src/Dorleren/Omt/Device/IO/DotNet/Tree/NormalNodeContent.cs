/*
 * Models an ordinary device object as a tree node whose children are loaded on the first read of
 * Children and cached until Reset. CreateNodeContent reads the object's name, type and size
 * through the parent's IPortableDeviceContent, which every node then shares, and builds FilePath
 * by joining the parent's path with the name. The factory returns null instead of a node when the
 * name can't be joined, so callers have to check.
 */
using PortableDeviceApiLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorleren.Omt.Device.PortableDeviceLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// Strictly represents a traversable 'internal' memory node.
    /// </summary>
    internal class NormalNodeContent : INodeContent
    {
        private INodeContent m_parent;
        private readonly IPortableDeviceContent m_content;
        private LinkedList<INodeContent> m_children;
        /// <summary>
        /// FilePath grows by one name per level: a parent path of "Music" and a name of "a.mp3"
        /// give "Music\a.mp3".
        /// </summary>
        private readonly string m_id, m_name, m_filePath;
        private readonly Guid m_contentType;
        private readonly ulong m_size;

        /// <inheritdoc />
        public INodeContent Parent { get { return m_parent; } }

        /// <inheritdoc />
        public IEnumerable<INodeContent> Children
        {
            get {
                if (IsTraversed)
                {
                    return m_children == null 
                        ? Enumerable.Empty<INodeContent>()
                        : m_children.AsEnumerable();
                }

                // The cache is set before it is filled; if enumeration throws, IsTraversed stays
                // false and the next read starts over with a fresh list.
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
        public string FilePath { get { return m_filePath; } }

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
        /// Named constructor for <see cref="NormalNodeContent" />.
        /// </summary>
        /// <param name="objectID">The object identifier.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>
        /// A <see cref="NormalNodeContent" />
        /// </returns>
        public static NormalNodeContent CreateNodeContent(string objectID, INodeContent parent)
        {
            // Copied to a local because a property can't be passed by ref to
            // PropertiesFromContent.
            var pContent = parent.Content;
            var properties = objectID.PropertiesFromContent(ref pContent);
            // A null name becomes empty, and Path.Combine then returns the parent's path
            // unchanged.
            var name = properties.Name ?? string.Empty;
            var contentType = properties.ContentType;
            string fPath;
            
            try
            {
                fPath = Path.Combine(parent.FilePath, name);
            }
            catch (ArgumentException)
            {
                // ArgumentException also covers ArgumentNullException, so a null parent FilePath
                // ends here too.
                return null;
            }

            return new NormalNodeContent(objectID, parent, name, contentType, fPath, properties.Size);
        }

        private NormalNodeContent(
            string objectID,
            INodeContent parent,
            string name,
            Guid contentType,
            string filePath,
            ulong size)
        {
            if (objectID == null)
            {
                throw new ArgumentNullException("objectID");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            m_id = objectID;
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
            // Only this node's cache is dropped; the next Children read asks the device again and
            // builds new child objects.
            IsTraversed = false;
            m_children = null;
        }
    }
}

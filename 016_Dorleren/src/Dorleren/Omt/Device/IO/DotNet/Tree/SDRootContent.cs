/*
 * Represents the top of a device storage tree: a node with no parent and an empty file path. Its
 * content type and size are read once in the constructor from the device properties for its object
 * ID. Its children are enumerated from the device on the first access to Children and kept in a
 * linked list. Reset discards that list, so the next access enumerates again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PortableDeviceApiLib;

using Dorleren.Omt.Device.PortableDeviceLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    //only the root of a node e.g. [build/SDCard]
    internal class SDRootContent : INodeContent
    {
        #region Members

        private LinkedList<INodeContent> m_children;
        private readonly string m_id;
        private readonly IPortableDeviceContent m_content;
        private readonly Guid m_contentType;
        private readonly ulong m_size;

        #endregion

        #region Properties

        public INodeContent Parent
        {
            get { return null; }
        }

        public IEnumerable<INodeContent> Children
        {
            get
            {
                if(IsTraversed)
                {
                    return m_children == null 
                        ? Enumerable.Empty<INodeContent>() 
                        : m_children.AsEnumerable();
                }

                m_children = new LinkedList<INodeContent>();
                // The typed foreach casts each item, so an item that is not a NormalNodeContent
                // throws InvalidCastException.
                foreach(NormalNodeContent c in this.GetChildEnumerator())
                {
                    m_children.AddLast(c);
                }

                // This is set only after the loop completes, so a failed enumeration leaves the
                // node untraversed and the next access starts a new list.
                IsTraversed = true;

                return m_children.AsEnumerable();
            }
        }

        public string FilePath
        {
            get { return String.Empty; }
        }

        public string ID
        {
            get { return m_id; }
        }

        public IPortableDeviceContent Content
        {
            get { return m_content; }
        }

        public Guid ContentType
        {
            get { return m_contentType; }
        }

        public ulong Size { get { return m_size; } }

        private bool IsTraversed { get; set; }

        #endregion

        public SDRootContent(string objectID, IPortableDeviceContent pContent)
        {
            if(String.IsNullOrWhiteSpace(objectID))
                throw new ArgumentException(String.Format("Invalid objectID; cannot be {0}", objectID == null ? "null" : "empty"), "objectID");
            if(pContent == null)
                throw new ArgumentNullException("pContent");

            m_id = objectID;
            m_content = pContent;

            // Properties are fetched only here; Reset does not refresh ContentType or Size.
            var properties = objectID.PropertiesFromContent(ref m_content);
            m_contentType = properties.ContentType;
            m_size = properties.Size;
        }

        #region Methods

        public void Reset()
        {
            IsTraversed = false;
            m_children = null;
        }

        #endregion
    }
}

using PortableDeviceApiLib;
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// Represents a node of a device content tree.
    /// </summary>
    internal interface INodeContent
    {
        /// <summary>
        /// Gets the current node's OMT content ID.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Gets the current node's full traversal path.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Gets the content properties of the current node.
        /// </summary>
        IPortableDeviceContent Content { get; }

        /// <summary>
        /// Gets the type of the content.
        /// </summary>
        /// <value>
        /// The type of the content.
        /// </value>
        Guid ContentType { get; }

        /// <summary>
        /// Gets the parent of the current node.
        /// </summary>
        INodeContent Parent { get; }

        /// <summary>
        /// Gets the child nodes of the current node.
        /// </summary>
        IEnumerable<INodeContent> Children { get; }

        /// <summary>
        /// Gets the size of the content (some times unreliable, often 0 for folders) in bytes.
        /// </summary>
        ulong Size { get; }

        /// <summary>
        /// Resets any cached data on this <see cref="INodeContent"/>; if it is an interal record. Note that
        /// some <see cref="INodeContent"/> implementations do not cache record data.
        /// </summary>
        void Reset();
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dorleren.Omt.Device.PortableDeviceLib;
using NLog;
using MTPException = DeviceManagement.WinMtp.Util.MtpException;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// This class allows a <see cref="IRoot{T}" /> object to be an enumerable resource. The enumerator follows
    /// a depth-first approach which yields a flat list of types <see cref="INodeContent" />.
    /// Example:
    /// root\
    ///      \node1
    ///           \node1_10
    ///      \node2
    ///           \node2_3
    ///           \node2_4
    /// will be enumerated as node2, node2_4, node2_3, node1, node1_10.
    /// </summary>
    internal class TreeEnumerator<T> : IEnumerable<INodeContent>, IEnumerator<INodeContent> where T : class, INodeContent
    {
        /// <summary>
        /// The root content
        /// </summary>
        private readonly IRoot<T> m_root;

        /// <summary>
        /// The set path
        /// </summary>
        private readonly string m_path;

        /// <summary>
        /// The enumerator status
        /// </summary>
        private EnumeratorStatus Status { get; set; }

        /// <summary>
        /// Internal work stack for the enumerator; 
        /// </summary>
        private Stack<INodeContent> WorkStack { get; set; }

        /// <summary>
        /// The current node content
        /// </summary>
        private INodeContent m_current;

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        public INodeContent Current
        {
            get {
                if (Status != EnumeratorStatus.InRange)
                {
                    throw new InvalidOperationException("enumerator is out of range");
                }

                return m_current;
            }
        }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        object IEnumerator.Current { get { return Current; } }

        /// <summary>
        /// Represents the status of an enumerator.
        /// </summary>
        private enum EnumeratorStatus
        {
            BeforeFirst = 0,
            InRange = 1,
            AfterLast = 2
        }

        /// <summary>
        /// Named Constructor for TreeEnumerator.
        /// </summary>
        /// <remarks>
        /// Initializes this instance.
        /// </remarks>
        /// <param name="root">
        /// The root.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        internal TreeEnumerator(IRoot<T> root, string path)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            m_root = root;
            m_path = path;
            Status = EnumeratorStatus.BeforeFirst;
        }

        /// <inheritdoc />
        public IEnumerator<INodeContent> GetEnumerator()
        {
            // Returns itself, so one instance supports a single pass at a time; a second foreach
            // shares the same state unless Reset is called in between.
            return this;
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        /// <inheritdoc />
        public bool MoveNext()
        {
            try
            {
                if (Status == EnumeratorStatus.BeforeFirst)
                {
                    // The node lookup for the path runs lazily, on the first MoveNext, not in the
                    // constructor.
                    var rootNode = m_root.GetNodeForPath(m_path);

                    // quick exit if the path wasn't found
                    if (rootNode == null || rootNode.Children == null)
                    {
                        Status = EnumeratorStatus.AfterLast;
                        return false;
                    }

                    WorkStack = new Stack<INodeContent>();

                    // seed the workstack with the children of the requested node
                    foreach (var c in rootNode.Children)
                    {
                        // Children are pushed in list order, so the last child pops first; the
                        // class example's reversed order (node2 before node1) comes from this
                        // LIFO.
                        WorkStack.Push(c);
                    }

                    Status = EnumeratorStatus.InRange;
                }

                if (Status != EnumeratorStatus.InRange)
                {
                    return false;
                }

                if (WorkStack.Count > 0)
                {
                    m_current = WorkStack.Pop();

                    // add its children
                    foreach (var child in m_current.Children)
                    {
                        // Reading Children here forces each node's lazy device traversal while it
                        // is being yielded, so the walk queries the device for every node, files
                        // included.
                        WorkStack.Push(child);
                    }

                    return true;
                }

                Status = EnumeratorStatus.AfterLast;
                return false;
            }
            catch (COMException cex)
            {
                // Only COM errors are wrapped; other exceptions leave Status unchanged and escape
                // as they are.
                throw new MTPException("Failed to move to next enumerator item.", cex);
            }
        }

        /// <inheritdoc />
        public void Reset()
        {
            WorkStack = null;
            // The whole walk repeats against the same root; node children already cached are not
            // refreshed unless those nodes are reset.
            Status = EnumeratorStatus.BeforeFirst;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // nothing special to do here
        }
    }
}

/*
 * Walks and queries an MTP device's object tree through the Windows Portable Devices COM
 * interfaces. Path lookup splits a path into a queue of segments and matches the first segment
 * against the root's children. It then recursively dequeues one segment per level, comparing each
 * against the last segment of a child's FilePath without regard to case. Child enumeration lazily
 * pulls object IDs one at a time from the device and wraps each as a node, and a second overload
 * rewraps those as protected nodes. Property helpers read an object's supported values and pick
 * out name, size and content type, using the explicit-layout PropVariant struct to reach a
 * PROPVARIANT's pointer field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceManagement.WinMtp.Util;
using Dorleren.Omt.Device.PortableDeviceLib;
using PortableDeviceApiLib;
using System.IO;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// Result of PropertiesFromContent; any property not found leaves its field at the default
    /// value.
    /// </summary>
    public struct PropertyFromContent
    {
        public string Name { get; set; }

        public Guid ContentType { get; set; }

        public ulong Size { get; set; }
    }

    static class TraversalHelpers
    {
        /// <summary>
        /// Resolves a path relative to the storage root. For example, "/DCIM/Camera/" splits into
        /// [DCIM, Camera]; DCIM is matched here among the root's children, and GetNode matches
        /// Camera below it. Returns null as soon as any segment has no matching child, and the
        /// first matching child wins when names repeat.
        /// </summary>
        internal static INodeContent GetNodeForPath<T>(this IRoot<T> root, string path) where T : class, INodeContent
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            var rootNode = root.RootNode;
            // A missing root throws, unlike a missing path segment, which yields null.
            if (null == rootNode)
            {
                throw new DirectoryNotFoundException("MTP storage root");
            }

            // A blank path means the root itself.
            if (string.IsNullOrWhiteSpace(path))
            {
                return root.RootNode;
            }

            // The path is non-blank here, so SplitPath returns a queue; Dequeue leaves the
            // remaining segments for GetNode.
            var components = SplitPath(path);
            var first = components.Dequeue();
            foreach (var child in rootNode.Children)
            {
                // A child's name is the last segment of its FilePath.
                var childName = SplitPath(child.FilePath).ToArray().LastOrDefault();
                if (null != childName && first.Equals(childName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return GetNode(child, components);
                }
            }
            return null;
        }

        internal static IEnumerable<NormalNodeContent> GetChildEnumerator<T>(this T parent) where T : INodeContent
        {
            if (IsContainer(parent.ContentType))
            {
                IEnumPortableDeviceObjectIDs ppEnum;
                // Lists the direct children of parent.ID, with the flags argument passed as zero.
                parent.Content.EnumObjects(0, parent.ID, null, out ppEnum);
                uint fetched = 0;
                string objectId;
                // Items are fetched one per call, and the loop ends when Next reports zero
                // fetched. Because this is an iterator, the device is only queried as the caller
                // enumerates.
                ppEnum.Next(1, out objectId, ref fetched);
                while (fetched > 0)
                {
                    var content = NormalNodeContent.CreateNodeContent(objectId, parent);
                    // Objects for which no node can be created are skipped rather than yielded as
                    // null.
                    if (content != null)
                    {
                        yield return content;
                    }
                    ppEnum.Next(1, out objectId, ref fetched);
                }
            }
        }

        /// <summary>
        /// The children of a node of internal memory, each able to list the protected objects below it.
        /// </summary>
        internal static IEnumerable<INodeContent> GetChildEnumerator<T>(this T parent, IPortableDevice device, string storageId) where T : INodeContent
        {
            foreach (var child in parent.GetChildEnumerator())
            {
                // Each child's string ID goes through MtpUtil.ToIntegerId before the protected
                // node is built with the same parent and storage.
                var content = ProtectedNodeContent.CreateNodeContent(MtpUtil.ToIntegerId(child.ID), device, parent, storageId);
                if (content != null)
                {
                    yield return content;
                }
            }
        }

        /// <summary>
        /// Fetches every property the device reports as supported for the node in a single
        /// GetValues call, going from device to content, properties, keys and then values.
        /// </summary>
        internal static IPortableDeviceValues ValuesFromDevice(IPortableDevice device, INodeContent node)
        {
            IPortableDeviceContent content = null;
            device.Content(out content);

            IPortableDeviceProperties properties = null;
            content.Properties(out properties);

            IPortableDeviceKeyCollection keys = null;
            properties.GetSupportedProperties(node.ID, out keys);

            IPortableDeviceValues values = null;
            properties.GetValues(node.ID, keys, out values);

            return values;
        }

        /// <summary>
        /// Reads every supported property of the object and keeps only the name, content type and size;
        /// properties not found leave Name null, ContentType Guid.Empty and Size 0.
        /// </summary>
        internal static PropertyFromContent PropertiesFromContent(this string objectID, ref IPortableDeviceContent pContent)
        {
            IPortableDeviceProperties pProperties;
            pContent.Properties(out pProperties);

            IPortableDeviceKeyCollection pObjectProperties;
            pProperties.GetSupportedProperties(objectID, out pObjectProperties);

            IPortableDeviceValues pObjectPropertyValues;
            pProperties.GetValues(objectID, pObjectProperties, out pObjectPropertyValues);

            PropertyFromContent result = new PropertyFromContent();

            // GetCount fills p by reference with the number of values, and p bounds the loop.
            uint p = 0;
            pObjectPropertyValues.GetCount(ref p);

            for (uint i = 0; i < p; ++i)
            {
                var key = new _tagpropertykey();
                tag_inner_PROPVARIANT x = new tag_inner_PROPVARIANT();
                pObjectPropertyValues.GetAt(i, ref key, ref x);

                string val;

                // The COM struct is copied into unmanaged memory and read back as the local
                // PropVariant, whose explicit layout exposes the union at offset 8 as a pointer;
                // the buffer is freed right after the copy.
                IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(x));
                System.Runtime.InteropServices.Marshal.StructureToPtr(x, ptr, false);

                var xx = (PropVariant)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(PropVariant));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

                // Original file name and object name both set Name; if both are present, the one
                // later in the values collection overwrites the other.
                if (PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME.fmtid == key.fmtid &&
                    PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME.pid == key.pid)
                {
                    // The original file name is read directly as a UTF-16 string from the
                    // variant's pointer field.
                    result.Name = System.Runtime.InteropServices.Marshal.PtrToStringUni(xx.pointerValue);
                }
                else if (PortableDevicePKeys.WPD_OBJECT_NAME.fmtid == key.fmtid &&
                         PortableDevicePKeys.WPD_OBJECT_NAME.pid == key.pid)
                {
                    // The object name is read again by key through the typed string getter rather
                    // than from the copied variant.
                    pObjectPropertyValues.GetStringValue(ref PortableDevicePKeys.WPD_OBJECT_NAME, out val);
                    result.Name = val;
                }

                if (PortableDevicePKeys.WPD_OBJECT_SIZE.fmtid == key.fmtid &&
                    PortableDevicePKeys.WPD_OBJECT_SIZE.pid == key.pid)
                {
                    pObjectPropertyValues.GetUnsignedLargeIntegerValue(ref PortableDevicePKeys.WPD_OBJECT_SIZE, out ulong size);
                    result.Size = size;
                }

                if (PortableDevicePKeys.WPD_OBJECT_CONTENT_TYPE.fmtid == key.fmtid &&
                    PortableDevicePKeys.WPD_OBJECT_CONTENT_TYPE.pid == key.pid)
                {
                    pObjectPropertyValues.GetStringValue(ref PortableDevicePKeys.WPD_OBJECT_CONTENT_TYPE, out val);
                    // The content type arrives as a GUID string. A blank value gives Guid.Empty,
                    // which IsContainer treats as a leaf, and a string not in GUID format makes
                    // the Guid constructor throw FormatException.
                    result.ContentType = string.IsNullOrWhiteSpace(val) ? Guid.Empty : new Guid(val);
                }

            }
            return result;
        }

        /// <summary>
        /// Builds a one-item PROPVARIANT collection holding objectID as a string. It does this by
        /// setting the ID on a scratch values object and reading it back as a PROPVARIANT, the form
        /// the collection stores.
        /// </summary>
        internal static IPortableDevicePropVariantCollection GetDeleteProps(string objectID)
        {
            var props = new PortableDeviceTypesLib.PortableDevicePropVariantCollection() as IPortableDevicePropVariantCollection;
            var value = new PortableDeviceTypesLib.PortableDeviceValues() as IPortableDeviceValues;
            value.SetStringValue(ref PortableDevicePKeys.WPD_OBJECT_ID, objectID);
            tag_inner_PROPVARIANT x;
            value.GetValue(ref PortableDevicePKeys.WPD_OBJECT_ID, out x);
            props.Add(ref x);
            return props;
        }

        /// <summary>
        /// Lazily yields the FilePath of every non-container node; a null input gives an empty
        /// sequence rather than throwing.
        /// </summary>
        internal static IEnumerable<string> GetLeavesPaths(IEnumerable<INodeContent> nodes)
        {
            if (nodes == null)
            {
                return Enumerable.Empty<string>();
            }
            return nodes.Where(x => !IsContainer(x.ContentType)).Select(x => x.FilePath);
        }

        /// <summary>
        /// Container counterpart of GetLeavesPaths; together the two split the nodes by
        /// IsContainer.
        /// </summary>
        internal static IEnumerable<string> GetContainerPaths(IEnumerable<INodeContent> nodes)
        {
            if (nodes == null)
            {
                return Enumerable.Empty<string>();
            }
            return nodes.Where(x => IsContainer(x.ContentType)).Select(x => x.FilePath);
        }

        internal static bool IsContainer(Guid contentType)
        {
            // Folders and functional objects both count as containers; any other content type,
            // including Guid.Empty, is a leaf.
            return contentType == PortableDeviceGuids.WPD_CONTENT_TYPE_FOLDER ||
                    contentType == PortableDeviceGuids.WPD_CONTENT_TYPE_FUNCTIONAL_OBJECT;
        }

        internal static bool IsContainer(this INodeContent node)
        {
            return IsContainer(node.ContentType);
        }

        /// <summary>
        /// Trims both separator characters from the ends, then splits on them, so on Windows
        /// "\a/b\" gives [a, b]. Repeated separators inside the path still yield empty segments,
        /// and a blank path gives null rather than an empty queue.
        /// </summary>
        internal static Queue<string> SplitPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            path = path.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return new Queue<string>(path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        /// <summary>
        /// Returns the first child whose last FilePath segment equals directory, ignoring case. A
        /// blank directory returns the parent itself, and no match returns null.
        /// </summary>
        internal static INodeContent GetChild<T>(T parent, string directory) where T : class, INodeContent
        {
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }

            if (string.IsNullOrWhiteSpace(directory))
            {
                return parent;
            }

            foreach (var child in parent.Children)
            {
                var childName = SplitPath(child.FilePath).ToArray().LastOrDefault();
                if (null != childName && directory.Equals(childName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Consumes the queue one segment per level, so the caller's queue is empty after a full
        /// match; recursion depth equals the number of remaining segments.
        /// </summary>
        private static INodeContent GetNode<T>(T parent, Queue<string> components) where T : class, INodeContent
        {
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }

            // All segments have matched, so the parent is the target.
            if (components == null || components.Count == 0)
            {
                return parent;
            }

            var directory = components.Dequeue();
            var child = GetChild(parent, directory);

            //If we have a match, keep walking the directory tree
            if (null != child)
            {
                return GetNode(child, components);
            }
            return null;
        }
    }

    /// <summary>
    /// Mirrors the PROPVARIANT layout: a type tag at offset 0 and the value union at offset 8, 16
    /// bytes in total. The overlapping fields read the same union bytes as a pointer, a byte or a
    /// long.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)]
    public struct PropVariant
    {
        [System.Runtime.InteropServices.FieldOffset(0)]
        public short variantType;
        [System.Runtime.InteropServices.FieldOffset(8)]
        public System.IntPtr pointerValue;
        [System.Runtime.InteropServices.FieldOffset(8)]
        public byte byteValue;
        [System.Runtime.InteropServices.FieldOffset(8)]
        public long longValue;

        /// <summary>
        /// Reads a PROPVARIANT as <typeparamref name="T" /> by its type tag, as 002's PropVariant reads one; a
        /// pairing it does not read throws <see cref="InvalidCastException" />.
        /// </summary>
        public static T GetValue<T>(tag_inner_PROPVARIANT value)
        {
            var union = value.__MIDL____MIDL_itf_PortableDeviceApi_0001_00000001;
            // Only the type tag and the union's eight-byte longValue are carried over; the
            // ComWrappers PropVariant performs the conversion to T.
            return new DeviceManagement.WinMtp.ComWrappers.PropVariant { _varType = value.vt, _longVal = union.longValue }.As<T>();
        }
    }
}

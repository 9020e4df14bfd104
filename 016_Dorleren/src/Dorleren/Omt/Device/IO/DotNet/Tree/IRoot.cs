using PortableDeviceApiLib;

namespace Dorleren.Omt.Device.IO.DotNet.Tree
{
    /// <summary>
    /// Represents the root of a device content tree.
    /// </summary>
    /// <typeparam name="T">An <see cref="INodeContent"/></typeparam>
    internal interface IRoot<out T> where T : INodeContent
    {
        /// <summary>
        /// Gets the root node of the content tree.
        /// </summary>
        T RootNode { get; }

        /// <summary>
        /// Gets the device which content corresponds to.
        /// </summary>
        IPortableDevice Device { get; }
    }
}

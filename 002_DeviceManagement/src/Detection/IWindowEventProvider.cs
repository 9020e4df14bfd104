using System;
using System.Threading.Tasks;

namespace DeviceManagement.Detection
{
    /// <summary>
    /// Provides window events
    /// </summary>
    public interface IWindowEventProvider
    {
        /// <summary>
        /// Occurs when the Windows receives a device change callback
        /// </summary>
        event Action<uint, IntPtr, IntPtr> Hook;

        /// <summary>
        /// Returns the IntPtr handle for the windows.
        /// </summary>
        Task<IntPtr> GetHandleAsync();
    }
}

using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using DeviceManagement.Detection;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Runs a hidden window on its own thread and forwards each window message it receives to Hook.
    /// </summary>
    class DeviceNotifier : IStartable, IWindowEventProvider
    {
        class DeviceNotifierForm : Form
        {
            private readonly DeviceNotifier m_deviceNotifier;
            private bool m_handleCreated;

            public DeviceNotifierForm(DeviceNotifier deviceNotifier)
            {
                m_deviceNotifier = deviceNotifier;
            }

            /// <summary>
            /// The handle is created on the first visibility request, so _handleTcs is completed
            /// once on the UI thread. A second SetResult would throw, which is why the flag is
            /// kept.
            /// </summary>
            protected override void SetVisibleCore(bool value)
            {
                if (!m_handleCreated)
                {
                    CreateHandle();
                    m_handleCreated = true;
                    m_deviceNotifier._handleTcs.SetResult(Handle);
                }

                // Keep the window hidden by forcing value to false, regardless of what happens next
                base.SetVisibleCore(false);
            }

            /// <summary>
            /// Hook runs on the pump thread before default handling, and is skipped when no handler
            /// is attached.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                m_deviceNotifier.Hook?.Invoke((uint)m.Msg, m.WParam, m.LParam);
                base.WndProc(ref m);
            }
        }

        /// <summary>
        ///     Notifies when the Window Handle has been created for the current notifier
        /// </summary>
        private readonly TaskCompletionSource<IntPtr> _handleTcs = new TaskCompletionSource<IntPtr>();

        public event Action<uint, IntPtr, IntPtr> Hook;

        /// <summary>
        /// Autofac calls Start once the component is resolved.
        /// </summary>
        public void Start()
        {
            // Window messages (and a window to receive them) exist on Windows only.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return;

            // Run the event pump from a separate thread
            var thread = new Thread(() =>
            {
                // Run a void message pump within a do-nothing form 
                try
                {
                    Application.Run(new DeviceNotifierForm(this));
                }
                catch (Exception e)
                {
                    // Where no window system runs (no display) there is no window for device messages: the
                    // handle task fails, so the device watcher that waits for it reports no devices.
                    NLog.LogManager.GetCurrentClassLogger().Warn(e, "The device notifier window could not be created.");
                    _handleTcs.TrySetException(e);
                }
            });
            // Windows Forms requires an STA thread for the form and its message loop.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread it does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        ///     Returns a Task with the Window Handle reference to the current notifier, available when the event pump is running
        /// </summary>
        public Task<IntPtr> GetHandleAsync()
        {
            return _handleTcs.Task;
        }
    }
}

/*
 * Lets a Windows service hear about devices being plugged in and removed. Start registers
 * HandleServiceEvent as the service control handler, then asks Windows to send device-interface
 * notifications to that service status handle. Windows then calls the handler for stop, shutdown
 * and device events. Stop and shutdown stop the stored service, while device events go to
 * NotifyDeviceEvent, which tells the device manager on a background task that devices changed.
 * Stop unregisters the notification and drops the service reference.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.Detection;
using NLog;

namespace Dorleren.Omt.Service.Device
{
    public class DeviceNotifier_Release : IDeviceNotifier
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region OS Definitions

        #region Structures
        /// <summary>
        /// Mirrors the native device-interface broadcast layout; sequential layout and the
        /// fixed-size arrays let Marshal.SizeOf give the size written into dbcc_size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            public byte[] dbcc_classguid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = (UnmanagedType)80)]
            public char[] dbcc_name;
        }

        /// <summary>
        /// Common header of every device broadcast; reading only this part is enough to check
        /// dbcc_devicetype before looking at anything else.
        /// </summary>
        public struct DEV_BROADCAST_HDR
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
        }
        #endregion

        public const int DEVICE_NOTIFY_SERVICE_HANDLE = 1;
        public const int DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4;

        public const int DBT_DEVICEARRIVAL = 0x8000; // 32768
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004; // 32772

        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        private const int SERVICE_CONTROL_STOP = 0x00000001;
        private const int SERVICE_CONTROL_SHUTDOWN = 0x00000005;
        private const int SERVICE_CONTROL_DEVICEEVENT = 0x0000000B;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern uint UnregisterDeviceNotification(IntPtr hHandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private extern static IntPtr RegisterServiceCtrlHandlerEx(string lpServiceName, ServiceEventHandler cbex, IntPtr context);

        #endregion

        #region State
        /// <summary>
        /// Created once in the constructor and kept for the life of this object, since Windows
        /// keeps calling it after Start returns.
        /// </summary>
        private readonly ServiceEventHandler m_callback;

        /// <summary>
        /// Set only after the control handler registers; the stop and shutdown branch uses it.
        /// </summary>
        private ServiceBase m_service;
        private readonly IDeviceManager m_deviceManager;
        /// <summary>
        /// Handle returned by RegisterDeviceNotification; it is zero when registration failed or
        /// Start never ran.
        /// </summary>
        private IntPtr m_deviceEventHandle;
        #endregion

        public DeviceNotifier_Release(IDeviceManager deviceManager)
        {
            m_deviceManager = deviceManager ?? throw new ArgumentNullException(nameof(deviceManager));
            m_callback = HandleServiceEvent;
        }

        /// <summary>
        /// Runs on the thread Windows uses for service control requests. Returning 0 reports each
        /// control as handled, and control codes other than stop, shutdown and device event are
        /// ignored.
        /// </summary>
        private int HandleServiceEvent(int control, int eventType, IntPtr eventData, IntPtr context)
        {
            if (control == SERVICE_CONTROL_STOP || control == SERVICE_CONTROL_SHUTDOWN)
            {
                Logger.Info("Received stop or shutdown message");
                m_service.Stop();
            }
            else if (control == SERVICE_CONTROL_DEVICEEVENT)
            {
                // Exceptions are caught here so none propagates back into the native caller.
                try
                {
                    NotifyDeviceEvent(eventType, eventData);
                }
                catch (Exception ex)
                {
                    Logger.Warn("NotifyDeviceEvent failed.", ex);
                }
            }

            return 0;
        }

        public void Start(ServiceBase service)
        {
            // need strongly referenceable ptr to callback to avoid GC
            var serviceStatusHandle = RegisterServiceCtrlHandlerEx(service.ServiceName, m_callback, IntPtr.Zero);
            // On failure nothing else is registered and m_service stays unset.
            if (IntPtr.Zero == serviceStatusHandle)
            {
                Logger.Error("Failed to register for service events.");
                return;
            }
            m_service = service;

            // setup parameter
            var deviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();
            // With the fixed arrays this is the full structure size, which Windows reads back
            // through dbcc_size.
            var dbSize = Marshal.SizeOf(deviceInterface);
            deviceInterface.dbcc_size = dbSize;
            deviceInterface.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;

            // copy to pointer name
            var notificationFilter = IntPtr.Zero;
            notificationFilter = Marshal.AllocHGlobal(dbSize);
            Marshal.StructureToPtr(deviceInterface, notificationFilter, true);

            // SERVICE_HANDLE is needed because serviceStatusHandle is a service status handle rather than a
            // window. ALL_INTERFACE_CLASSES makes the class guid in the filter irrelevant, so
            // every interface class is reported.
            m_deviceEventHandle = RegisterDeviceNotification(serviceStatusHandle, notificationFilter, DEVICE_NOTIFY_SERVICE_HANDLE | DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
            // A failed registration is only logged; the control handler stays active for stop and
            // shutdown.
            if (m_deviceEventHandle == IntPtr.Zero)
            {
                Logger.Warn("Failed to register for device notifications.");
            }
        }

        public void Stop()
        {
            UnregisterDeviceNotification(m_deviceEventHandle);
            // Clearing the reference detaches the notifier from the service it was started with.
            m_service = null;
        }

        /// <summary>
        /// eventData is read as a broadcast header only for the arrival and removal codes handled
        /// here; other event types pass through without touching it.
        /// </summary>
        internal void NotifyDeviceEvent(int eventType, IntPtr eventData)
        {
            switch (eventType)
            {
                case DBT_DEVICEARRIVAL:
                case DBT_DEVICEREMOVECOMPLETE:
                    var dbHdr = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(eventData, typeof(DEV_BROADCAST_HDR));
                    // Only device-interface broadcasts trigger a refresh; other device types in
                    // the header are skipped.
                    if (dbHdr.dbcc_devicetype == DBT_DEVTYP_DEVICEINTERFACE)
                    {
                        // The work runs on a task so the service control thread returns at once
                        // instead of waiting through the delay below.
                        Task.Factory.StartNew(() =>
                        {
                            Logger.Trace("Device event type {0} received.", eventType);
                            m_deviceManager.NotifyDevicesChanged();
                            if (eventType == DBT_DEVICEARRIVAL)
                            {
                                // After an arrival the manager is told twice, the second time five
                                // seconds later; a removal gets a single notification.
                                Thread.Sleep(5000);
                                Logger.Trace("Sending second notifiction for event type {0}.", eventType);
                                m_deviceManager.NotifyDevicesChanged();
                            }
                        });
                    }
                    break;
            }
        }

        #region DllImport definition
        /// <summary>
        /// Must match the shape RegisterServiceCtrlHandlerEx calls back with: control code, event
        /// type, event data pointer and context, returning a status code.
        /// </summary>
        private delegate int ServiceEventHandler(int control, int eventType, IntPtr eventData, IntPtr context);
        #endregion
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Dorleren.Omt.Express.Handlers;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Utility;
using NLog;
using Networking.Connect.Dto.UserProfileService;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Pending device that represents a device that may or may not become the active device some time in the future.
    /// It is used to show that a device has been connected, and that we are waiting for additional information.
    /// It provides additional data such as UnitId, Settings, WifiOAuth until its activated or ignored.
    /// </summary>
    public class PendingDevice : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public event EventHandler<IClientDevice> PendingDeviceUpdated;
        private CancellationTokenSource m_deviceDetailsTaskCancellationToken;
        private IClientDevice m_device;
        private readonly IDeviceService m_deviceService;
        private readonly ISubscriptionHandler m_subscriptionHandler;

        /// <summary>
        /// Holds only the info about the device that is currently processing.
        /// </summary>
        public IClientDevice Device
        {
            get { return m_device; }
            set
            {
                if (m_deviceDetailsTaskCancellationToken != null)
                {
                    // Cancel any device MTP properties that are pending. 
                    // We wait until the detailed MTP properties have been queried before updating the Device.
                    // Note that we can only hope to cancel this request. The operation may already be in flight.
                    // We use CancellationTokenSource to help make sure we don't allow a request to be reset after a cancel.
                    m_deviceDetailsTaskCancellationToken.Cancel();
                }

                if (m_device != null)
                {
                    m_device.PropertyChanged -= DeviceOnPropertyChanged;
                }

                m_device = value;
                if (m_device != null)
                {
                    // The device or it's unique settings have changed. Subscribe to any changes.
                    m_device.PropertyChanged += DeviceOnPropertyChanged;
                }
                OnDeviceUpdated(m_device);
            }
        }

        public WifiOAuth WifiOAuth { get; set; }
        public string ShortName { get; set; }
        public ConnectUserData ConnectUserData { get; set; }
        public WifiData WifiData { get; set; }
        public bool ReceivedConnectUserData { get; set; }

        public PendingDevice(IDeviceService deviceService, ISubscriptionHandler subscriptionHandler)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }
            if (subscriptionHandler == null)
            {
                throw new ArgumentNullException("subscriptionHandler");
            }
            m_deviceService = deviceService;
            m_subscriptionHandler = subscriptionHandler;

            m_subscriptionHandler.DeviceChanged += SubscriptionHandlerOnDeviceChanged;
        }

        public void Dispose()
        {
            m_subscriptionHandler.DeviceChanged -= SubscriptionHandlerOnDeviceChanged;
            if (m_device != null)
            {
                m_device.PropertyChanged -= DeviceOnPropertyChanged;
            }
        }

        private void OnDeviceUpdated(IClientDevice device)
        {
            var handler = PendingDeviceUpdated;
            if (handler != null) handler(this, device);
        }

        /// <summary>
        /// async void because it is an event handler; failures from the details call are
        /// logged here.
        /// </summary>
        private async void SubscriptionHandlerOnDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (Device == null)
            {
                return;
            }

            // An inserted device with the current UnitId is used as is, without querying details.
            var device = e.InsertedDevices.FirstOrDefault(x => x.UnitID == Device.UnitId);

            if (device == null)
            {
                // A removed entry with the same UnitId is treated as a remount: the details are
                // fetched again at its new mount point.
                var updatedDevice = e.RemovedDevices.FirstOrDefault(x => x.UnitID == Device.UnitId);
                if (updatedDevice != null)
                {
                    var request = new GetDetailedDeviceRequest
                    {
                        Device = Omt.Device.DataTypes.DorlerenDevice.ChangeMountPoint(Device.Device, updatedDevice.MountPoint),
                        Locale = LocaleHelper.GetDorlerenLocale()
                    };

                    var source = new CancellationTokenSource();
                    // Each request stores its own source, so a later Device assignment cancels
                    // exactly the request in flight.
                    m_deviceDetailsTaskCancellationToken = source;

                    try
                    {
                        var detailedDeviceResponse = await m_deviceService.GetDeviceDetailsAsync(request);
                        device = detailedDeviceResponse.Device;
                    }
                    catch (Exception e1)
                    {
                        Logger.Warn("Unable to get device details.", e1);
                    }

                    // Checked after the await, because the Device setter may have run while the
                    // request was in flight.
                    if (source.IsCancellationRequested)
                    {
                        // The request has been cancelled. Stop progressing even if the registration was unsuccessful.
                        return;
                    }
                }
            }

            // Stays null when the details call faulted, so the current device is then kept
            // unchanged.
            if (device != null)
            {
                // Settings are carried over from the previous instance so per-device settings
                // survive the refresh.
                Device = new ClientDevice(device, Device.Settings);
            }
        }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnDeviceUpdated(m_device);
        }
    }
}

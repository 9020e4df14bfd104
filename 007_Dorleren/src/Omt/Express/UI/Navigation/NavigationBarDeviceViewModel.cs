/*
 * Shows the device that is currently active or pending in the navigation bar, with its name and
 * connection state. Two values are tracked: the selected client device, which is replaced by
 * active or pending updates, and the live device, which comes from the device service and from
 * connect and disconnect messages. For ANT devices, the connected state comes from the ANT stick
 * status instead of the live device. Every change goes through RaiseEvents, which refreshes all
 * four bound properties together.
 */
using System;
using System.Collections.Immutable;
using DeviceManagement;
using DeviceManagement.Ant;
using DeviceManagement.Messages;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public class NavigationBarDeviceViewModel : ViewModelBase, IDisposable
    {
        private readonly IDeviceService _deviceService;
        private readonly global::Services.ISubscriptionService _subscriptionService;
        private readonly ActiveItem _activeItem;
        private readonly PendingItem _pendingItem;
        /// <summary>
        /// Read once in the constructor through the ANT interface, then kept current by status
        /// messages.
        /// </summary>
        private AntStickStatus _antStickStatus;
        
        private IClientDevice? _navDevice;
        /// <summary>
        /// A null value here means the selected non-ANT device is not connected, which is what
        /// IsDeviceConnected reports.
        /// </summary>
        private IDevice? _device;

        public IClientDevice? Device => _navDevice;

        public bool IsDeviceConnected
        {
            get
            {
                if (Device is null)
                    return false;
                
                // The ANT check comes before the live-device check, so an ANT device counts as
                // connected only by stick status, whatever _device holds.
                if (Device.IsAnt())
                    return _antStickStatus == AntStickStatus.Connected;
                
                return _device is not null;
            }
        }

        public string ConnectedStatusText
        {
            get
            {
                if (Device is null)
                    return string.Empty;
                
                if (Device.IsAnt())
                    return _antStickStatus == AntStickStatus.Connected
                        ? Resources.AntStickConnected
                        : Resources.AntStickDisconnected;
                
                return IsDeviceConnected
                    ? Resources.UsbConnected
                    : Resources.UsbDisconnected;
            }
        }

        public string FriendlyName
        {
            get
            {
                if (Device is null)
                    return string.Empty;

                // A null or empty friendly name falls back to the model name.
                return !string.IsNullOrEmpty(Device.FriendlyName)
                    ? Device.FriendlyName
                    : Device.Model;
            }
        }

        public NavigationBarDeviceViewModel(IDeviceService deviceService,
            global::Services.ISubscriptionService subscriptionService,
            ActiveItem activeItem,
            PendingItem pendingItem)
        {
            _deviceService = deviceService;
            _subscriptionService = subscriptionService;
            _activeItem = activeItem;
            _pendingItem = pendingItem;
            
            // Messages arrive for every device, so the handlers below filter by unit ID or by
            // instance.
            _subscriptionService.Subscribe<DeviceConnectedMessage>(OnDeviceConnected);
            _subscriptionService.Subscribe<DeviceDisconnectedMessage>(OnDeviceDisconnected);
            _subscriptionService.Subscribe<AntStickStatusChangedMessage>(OnAntStickStatusChangedMessage);

            _activeItem.ActiveDeviceUpdated += OnClientDeviceUpdated;
            _pendingItem.PendingDeviceUpdated += OnClientDeviceUpdated;

            // The cast requires the injected device service to also implement IAntDeviceService.
            // Otherwise it throws InvalidCastException during construction.
            _antStickStatus = ((IAntDeviceService)_deviceService).GetAntStickStatus();
        }
        
        public void Dispose()
        {
            _subscriptionService.Unsubscribe<AntStickStatusChangedMessage>(
                OnAntStickStatusChangedMessage);
            
            _activeItem.ActiveDeviceUpdated -= OnClientDeviceUpdated;
            _pendingItem.PendingDeviceUpdated -= OnClientDeviceUpdated;
        }

        private void OnDeviceConnected(DeviceConnectedMessage msg)
        {
            if (_navDevice == null)
                return;
            
            // Connections of other units are ignored, and so is every connection while no device
            // is selected.
            if (msg.UnitId == _navDevice.UnitId)
            {
                _device = msg.Device;
                RaiseEvents();
            }
        }

        private void OnDeviceDisconnected(DeviceDisconnectedMessage msg)
        {
            // The comparison is by reference, so the live device is cleared only when the
            // disconnected instance is the one held. The events are still raised for any
            // disconnect while a device is selected.
            if (ReferenceEquals(_device, msg.Device))
                _device = null;

            if (_navDevice != null)
                RaiseEvents();
        }

        private void OnAntStickStatusChangedMessage(AntStickStatusChangedMessage message)
        {
            _antStickStatus = message.AntStickStatus;

            // The status is always stored, but a refresh is raised only when the selected device
            // is an ANT device.
            if (_navDevice?.IsAnt() == true)
                RaiseEvents();
        }

        /// <summary>
        /// Active and pending updates share this handler; the most recent one wins. Setting null
        /// clears the state, and the change events are raised either way.
        /// </summary>
        private void OnClientDeviceUpdated(object? sender, IClientDevice? navDevice)
        {
            // Comparing two interface-typed values uses reference equality, so repeating the same
            // instance changes nothing.
            if (_navDevice == navDevice)
                return;

            _navDevice = navDevice;
            // The live device is reset first, so a null selection leaves no stale device. The
            // service lookup catches a device that was already connected before it was selected.
            _device = null;

            if (navDevice is not null)
            {
                _device = _deviceService.GetDevice(navDevice.UnitId);
            }

            RaiseEvents();
        }

        private void RaiseEvents()
        {
            RaisePropertyChanged(() => Device);
            RaisePropertyChanged(() => IsDeviceConnected);
            RaisePropertyChanged(() => ConnectedStatusText);
            RaisePropertyChanged(() => FriendlyName);
        }
    }
}

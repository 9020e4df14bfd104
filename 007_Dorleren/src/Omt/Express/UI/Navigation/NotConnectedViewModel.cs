/*
 * Drives a dialog asking the user to plug in a device or an ANT stick, with text chosen by whether
 * the device is ANT. When closeOnDeviceDetection is set, it subscribes to a single message type
 * and closes the dialog itself once the device appears. The public constructors chain down to one
 * private constructor, unwrapping an IClientDevice into its IDeviceInfo. Cancel and DeviceFound
 * both drop the subscriptions before closing.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;
using System.Windows.Input;
using DeviceManagement.Ant;
using DeviceManagement.Messages;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public class NotConnectedViewModel : DialogViewModelBase, IDisposable
    {
        private readonly ISubService m_subService;
        private readonly bool m_closeOnDeviceDetection;
        private readonly global::Services.ISubscriptionService _subscriptionService;
        /// <summary>
        /// Compared against each inserted device's UnitID in DeviceChangedMessage.
        /// </summary>
        private readonly uint _unitId;
        private readonly bool _isAnt;

        public virtual string TitleText => _isAnt ? Resources.PlugInDeviceAnt : Resources.PlugInDevice;

        /// <summary>
        /// For non-ANT devices, the device model is formatted into the resource string.
        /// </summary>
        public virtual string BodyText => _isAnt ? Resources.PlugInAntContinue : string.Format(Resources.PlugInDeviceContinue, DeviceModel);

        public virtual string SearchingText => _isAnt ? Resources.SearchingForAnt : Resources.SearchingForDevice;
        
        public ICommand CancelCommand { get; }

        public ICommand DeviceFoundCommand { get; }

        public string DeviceModel { get; }

        /// <summary>
        /// IsAnt is evaluated once here, and its result fixes the texts and the subscription for
        /// the dialog's life.
        /// </summary>
        public NotConnectedViewModel(IDeviceInfo device, ISubService subService, global::Services.ISubscriptionService subscriptionService, bool closeOnDeviceDetection = true)
            : this(subService, subscriptionService, closeOnDeviceDetection, device.IsAnt(), device )
        {
            
        }

        public NotConnectedViewModel(IClientDevice device, ISubService subService, global::Services.ISubscriptionService subscriptionService, bool closeOnDeviceDetection = true)
            : this( device.Device, subService, subscriptionService, closeOnDeviceDetection)
        {
        }

        private NotConnectedViewModel(ISubService subService, global::Services.ISubscriptionService subscriptionService, bool closeOnDeviceDetection, bool isAnt, IDeviceInfo device)
        {
            m_subService = subService;
            _subscriptionService = subscriptionService;
            m_closeOnDeviceDetection = closeOnDeviceDetection;
            _isAnt = isAnt;
            _unitId = device.UnitID;
            DeviceModel = device.Model;

            CancelCommand = new RelayCommand(Cancel);
            DeviceFoundCommand = new RelayCommand(DeviceFound);

            // Only one subscription is made: ANT stick status through the subscription service, or
            // device changes through the sub service. When the flag is false, the dialog closes
            // only through its commands.
            if (closeOnDeviceDetection)
            {
                if (_isAnt)
                {
                    _subscriptionService.Subscribe<AntStickStatusChangedMessage>(OnAntStatusChangedMessage);
                }
                else
                {
                    m_subService.Subscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
                }
            }
        }

        /// <summary>
        /// Unsubscribing first stops a later message from calling DeviceFound after the dialog has
        /// been cancelled.
        /// </summary>
        public void Cancel()
        {
            UnregisterHandlers();
            CancelDialog();
        }

        public void DeviceFound()
        {
            UnregisterHandlers();
            CloseDialog();
        }

        /// <summary>
        /// Unsubscribes from both message types, regardless of which one was subscribed or whether
        /// the flag was set.
        /// </summary>
        public void Dispose()
        {
            _subscriptionService.Unsubscribe<AntStickStatusChangedMessage>(OnAntStatusChangedMessage);
            m_subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        private void UnregisterHandlers()
        {
            if (m_closeOnDeviceDetection)
            {
                _subscriptionService.Unsubscribe<AntStickStatusChangedMessage>(OnAntStatusChangedMessage);
                m_subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
            }
        }

        private void OnDeviceChangedMessage(DeviceChangedMessage message)
        {
            // For example, inserted units 5 and 7 with _unitId 7 match unit 7. No match leaves
            // found null, so the check below is false.
            var found = message.Inserted.FirstOrDefault(x => x.UnitID == _unitId);

            if (found?.MountPoint.IsConnected == true)
            {
                DeviceFound();
            }
        }

        private void OnAntStatusChangedMessage(AntStickStatusChangedMessage message)
        {
            // Only the Available status closes the dialog. Other statuses are ignored.
            if (message.AntStickStatus == DeviceManagement.Ant.AntStickStatus.Available)
            {
                DeviceFound();
            }
        }
    }
}

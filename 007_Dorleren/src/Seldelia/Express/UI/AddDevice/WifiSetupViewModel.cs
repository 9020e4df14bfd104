/*
 * Drives the Wi-Fi step of the add-device wizard by wrapping a ManageWifiViewModel built from the
 * pending item's Wi-Fi data. It watches that view model's property changes to refresh
 * CanMoveForward and PageTitle. It also listens to the pending item's update event and passes a
 * refreshed device on when its unit id matches. A per-instance tag ties the wrapped view model to
 * the notification filter this page exposes. Dispose detaches both event handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public class WifiSetupViewModel : Completable<bool>, INotificationConsumer, IDisposable
    {
        private readonly ManageWifiViewModel m_manageWifiVm;
        private readonly PendingItem m_pendingItem;
        private readonly IClientDevice m_device;
        private readonly RelayCommand m_forwardCommand;
        private readonly String m_pageTag;

        #region Constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="WifiSetupViewModel"/> class.
        /// </summary>
        /// <param name="navService">The nav service.</param>
        /// <param name="deviceService">The device service.</param>
        /// <param name="manageWifiVmFactory">The manage wifi vm factory.</param>
        /// <param name="pendingItem">The pending item.</param>
        /// <exception cref="ArgumentNullException">
        /// navService
        /// or
        /// deviceService
        /// or
        /// manageWifiVmFactory
        /// or
        /// pendingItem
        /// </exception>
        public WifiSetupViewModel(INavigationService navService, IDeviceService deviceService, ManageWifiViewModel.AddWizardFactory manageWifiVmFactory, PendingItem pendingItem)
        {
            // A new GUID is made for each instance, before validation, so each page gets its own
            // tag; it goes to the factory below and to the notification filter.
            m_pageTag = Guid.NewGuid().ToString();

            //validate args
            if (navService == null)
            {
                throw new ArgumentNullException("navService");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (manageWifiVmFactory == null)
            {
                throw new ArgumentNullException("manageWifiVmFactory");
            }

            if (pendingItem == null)
            {
                throw new ArgumentNullException("pendingItem");
            }

            // The factory runs only after all four arguments pass the null checks; its last
            // argument is always true here.
            m_manageWifiVm = manageWifiVmFactory(pendingItem.WifiData, pendingItem.WifiOAuth, m_pageTag, true);
            m_pendingItem = pendingItem;
            m_device = pendingItem.Device;

            // Both subscriptions keep this instance referenced from the pending item and the
            // wrapped view model until Dispose removes them.
            m_pendingItem.PendingDeviceUpdated += OnPendingDeviceUpdated;
            m_manageWifiVm.PropertyChanged += OnManageWifiPropertyChanged;
            // Created without a can-execute predicate, so the command itself never consults
            // CanMoveForward.
            m_forwardCommand = new RelayCommand(OnCompleted);
        }
        #endregion

        #region Properties

        public ICommand MoveForwardCommand
        {
            get
            {
                return m_forwardCommand;
            }
        }

        public bool CanMoveForward
        {
            get
            {
                // Devices that aren't Wi-Fi scales can always continue; for a Wi-Fi scale this is
                // true only in the HasAccessPoints or HasMaximumAccessPoints state and false in
                // any other.
                bool canMove = !m_device.Capabilities.IsWifiScale
                                || m_manageWifiVm.State == ManageWifiState.HasAccessPoints
                                || m_manageWifiVm.State == ManageWifiState.HasMaximumAccessPoints;

                return canMove;
            }
        }

        public string PageTitle
        {
            get
            {
                // Four cases: no Wi-Fi data on a non-scale gives the general title; no data on a
                // Wi-Fi scale, or data allowing exactly one stored access point, gives the network
                // title; any other limit gives the general title.
                if(m_manageWifiVm.WifiData == null && !m_device.Capabilities.IsWifiScale)
                {
                    return Properties.Resources.WifiWizardTitle;
                }

                //If only one access point can exist simplify the ui for the "wifi setup" span of the "new device" wizard
                if (m_manageWifiVm.WifiData == null || m_manageWifiVm.WifiData.MaxStoredAccessPoints == 1)
                {
                    return Properties.Resources.WifiNetworkWizardTitle;
                }

                return Properties.Resources.WifiWizardTitle;
            }
        }

        public ManageWifiViewModel ManageWifiVm { get { return m_manageWifiVm; } }

        public IEnumerable<NotificationFilter> NotificationFilters
        {
            get
            {
                // Yields one filter, matching this page's tag, each time it is enumerated.
                yield return NotificationFilter.CreateFilter(m_pageTag);
            }
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// Handle when the pending device item is updated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPendingDeviceUpdated(object sender, IClientDevice e)
        {
            // Null updates and updates for a different unit are ignored, so only the device shown
            // on this page is refreshed.
            if (e != null && m_manageWifiVm.Device.UnitId == e.UnitId)
            {
                m_manageWifiVm.RefreshDevice(e);
            }
        }

        /// <summary>
        /// When the m_manageWifiVm property changes raise a property update event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnManageWifiPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are compared ordinally and must match the wrapped view model's property names
            // exactly for these refreshes to fire.
            if (string.Equals(e.PropertyName, "State", StringComparison.Ordinal))
            {
                RaisePropertyChanged(() => CanMoveForward);
            }

            if (string.Equals(e.PropertyName, "WifiData", StringComparison.Ordinal))
            {
                RaisePropertyChanged(() => PageTitle);
            }
        }
        #endregion
        #region IDisposable
        public void Dispose()
        {
            // Without this, the pending item's event keeps a reference to this view model and
            // keeps calling its handler.
            m_pendingItem.PendingDeviceUpdated -= OnPendingDeviceUpdated;
            m_manageWifiVm.PropertyChanged -= OnManageWifiPropertyChanged;
        }
        #endregion
    }
}

/*
 * Builds the list of management tabs for one device and tracks which tab is selected. The tabs are
 * Info, Utilities, a purchased-content tab when the device supports those purchases, and Privacy,
 * in that order. The starting tab comes from the page configuration, and tabs can later ask to be
 * selected through their SelectionRequested event. The view model keeps Device current by swapping
 * in the matching unit from each repository DevicesChanged event. Dispose must run to detach these
 * handlers, and leaving the page is allowed only if the utilities tab agrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.Features.Indexed;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.AddDevice;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public class ManageDeviceViewModel : GalaSoft.MvvmLight.ViewModelBase, INotificationConsumer, INavigateAware, IDisposable
    {
        /// <summary>
        /// Tag for notifications aimed at this page; NotificationFilters lists it so such banners
        /// reach this consumer.
        /// </summary>
        public const string ManageDeviceNotifications = "Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.ManageDeviceNotifications";

        private Models.IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly UtilitiesTabViewModel m_utilitiesTab;
        private IManagementTab m_selectedTab;

        public IList<IManagementTab> Tabs { get; }

        public IManagementTab SelectedTab
        {
            get => m_selectedTab;

            set
            {
                // Set returns true only when the value actually changes, so picking the
                // already-selected tab does not call OnSelected again.
                if (Set(ref m_selectedTab, value))
                {
                    value?.OnSelected();
                }
            }
        }

        public Models.IClientDevice Device
        {
            get
            {
                return m_device;
            }
            set
            {
                m_device = value;
                RaisePropertyChanged(() => Device);
            }
        }

        /// <summary>
        /// A new array is built on each read, so the device filter uses whatever unit id m_device
        /// holds at that moment.
        /// </summary>
        public IEnumerable<NotificationFilter> NotificationFilters => new[]
        {
            NotificationFilter.CreateDeviceFilter(m_device.UnitId),
            NotificationFilter.CreateFilter(ManageDeviceNotifications),
            NotificationFilter.CreateFilter(ConnectProfileViewModel.NotificationTag),
            NotificationFilter.CreateFilter(RedeemProductViewModel.RedeemProductNotifications),
        };

        public bool CanGoBack => true;

        public bool CanGoBackToRoot => true;

        /// <summary>
        /// The accessors discard subscribers, so handlers attached here are never stored and the
        /// event never reaches them.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add { }
            remove { }
        }

        // ReSharper disable once NotAccessedField.Local
        private readonly NLog.Logger m_logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null device or repository throws in the `??` checks below, after the other four
        /// arguments have been checked.
        /// </summary>
        public ManageDeviceViewModel(Models.IClientDevice device, IDeviceRepository deviceRepo,
            IIndex<ManageTabs, IManagementTab> tabs, INotificationManager notificationManager, 
            Func<ManageDeviceConfig, PurchasedDlcTabViewModel> purchaseDlcTabFactory, ManageDeviceConfig pageConfig)
        {
            if (tabs == null) throw new ArgumentNullException(nameof(tabs));
            if (notificationManager == null) throw new ArgumentNullException(nameof(notificationManager));
            if (purchaseDlcTabFactory == null) throw new ArgumentNullException(nameof(purchaseDlcTabFactory));
            if (pageConfig == null) throw new ArgumentNullException(nameof(pageConfig));

            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_deviceRepository = deviceRepo ?? throw new ArgumentNullException(nameof(deviceRepo));

            var tabsToShow = new List<IManagementTab>();

            // The order of Add calls fixes the on-screen tab order and decides which tab
            // FirstOrDefault picks by default.
            tabsToShow.Add(tabs[ManageTabs.Info]);

            var utilities = tabs[ManageTabs.Utilities];
            // The `as` cast leaves m_utilitiesTab null when the Utilities entry is some other
            // IManagementTab; Dispose then skips it through `?.`.
            m_utilitiesTab = utilities as UtilitiesTabViewModel;
            tabsToShow.Add(utilities);

            // The purchased-content tab is built per page from the factory with pageConfig, rather
            // than taken from the keyed tab index.
            if (device.Capabilities.SupportsDlcPurchases)
                tabsToShow.Add(purchaseDlcTabFactory(pageConfig));

            tabsToShow.Add(tabs[ManageTabs.Privacy]);

            Tabs = tabsToShow;

            // Handlers are attached before the initial selection, so a tab may request selection
            // from then on; Dispose detaches the same set.
            foreach (var i in Tabs)
            {
                i.SelectionRequested += TabOnSelectionRequested;
            }

            // If TabToShow names a tab type that is not in the list, for example the purchase tab
            // on a device without purchase support, no tab is selected and SelectedTab stays null.
            if (pageConfig.TabToShow != null)
            {
                var tab = Tabs.FirstOrDefault(i => i.TabType == pageConfig.TabToShow);
                if (tab != null)
                {
                    SelectedTab = tab;
                }
            }
            else
            {
                SelectedTab = Tabs.FirstOrDefault();
            }

            // This subscription keeps the view model referenced by the repository until Dispose
            // removes it.
            m_deviceRepository.DevicesChanged += DeviceRepositoryOnDevicesChanged;

            // Banners with the connect-profile tag are cleared when the page opens, even though
            // NotificationFilters still accepts that tag for new ones.
            notificationManager.ClearNotifications(ConnectProfileViewModel.NotificationTag);
        }

        public void Dispose()
        {
            foreach (var i in Tabs)
            {
                i.SelectionRequested -= TabOnSelectionRequested;
            }

            m_deviceRepository.DevicesChanged -= DeviceRepositoryOnDevicesChanged;

            // Of all the tabs, only the utilities tab is disposed here.
            m_utilitiesTab?.Dispose();
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Navigation is blocked only when a utilities tab exists and its own OnNavigateAway
            // returns false.
            var utilitiesTab = Tabs.OfType<UtilitiesTabViewModel>().FirstOrDefault();
            return utilitiesTab == null || utilitiesTab.OnNavigateAway(args);
        }

        private void DeviceRepositoryOnDevicesChanged(object sender, DevicesChangedEventArgs devicesChangedEventArgs)
        {
            // Only a device with the same UnitId replaces the current one; a change event without
            // it leaves Device untouched.
            var changedDevice = devicesChangedEventArgs.NewDevices.FirstOrDefault(x => x.UnitId == m_device.UnitId);
            if (changedDevice != null)
            {
                Device = changedDevice;
            }
        }

        private void TabOnSelectionRequested(IManagementTab tab)
        {
            SelectedTab = tab;
        }
    }
}

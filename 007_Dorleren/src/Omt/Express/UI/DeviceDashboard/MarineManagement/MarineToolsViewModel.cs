/*
 * Holds the state for the marine management screen of one account. The constructor checks its
 * dependencies and resolves three tabs from the indexed lookup: devices, utilities and manuals. It
 * also builds the notification groups it listens to and subscribes to account updates from the
 * active item. An update for the same customer GUID replaces Account, and that in turn re-raises
 * VesselName for bindings. Dispose must be called to detach that handler, because the event
 * subscription lets the ActiveItem keep calling into this instance.
 */
using System;
using System.Collections.Generic;
using Autofac.Features.Indexed;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;
using NLog.Fluent;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
   /// <summary>
   /// View Model response to Notifications for <see cref="ManageDeviceView"/>.
   /// </summary>
   public class MarineToolsViewModel : ViewModelBase, INotificationConsumer, INavigateAware, IDisposable
   {
      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

      /// <summary>
      /// Notification group for the Management System.
      /// </summary>
      public const string MarineToolsNotifications = "Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement";

      private readonly INavigationService m_navigationService;
      private readonly ActiveItem m_activeItem;
      private const string ViewAccountRelativeUrl = "mygarmin/customers/accountSettings.faces";

      private IAccount m_account;
      private int m_selectedTabIndex;

      /// <summary>
      /// The <see cref="IAccount"/> this device is connected to.
      /// </summary>
      public IAccount Account
      {
         get { return m_account; }
         private set
         {
            // VesselName is computed from Account, so bindings are told to re-read it. This
            // happens on every assignment, even when Set found the new value equal and raised
            // nothing.
            Set(() => Account, ref m_account, value);
            // Account can effect vessel name
            RaisePropertyChanged(() => VesselName);
         }
      }

      /// <summary>
      /// Vessel name, or a fallback
      /// </summary>
      public string VesselName => string.IsNullOrWhiteSpace(Account.VesselName) ? Properties.Resources.Vessel : Account.VesselName;

      /// <summary>
      /// Allow user to edit the vessel name
      /// </summary>
      public RelayCommand EditVesselNameCommand { get; }

      /// <summary>
      /// The per device settings and alerts tabs shown.
      /// </summary>
      public IEnumerable<IManagementTab> Tabs { get; }

      /// <summary>
      /// Gets the selected tab.
      /// </summary>
      public int SelectedTabIndex
      {
         get { return m_selectedTabIndex; }
         set { Set(() => SelectedTabIndex, ref m_selectedTabIndex, value); }
      }

      /// <summary>
      /// The notification groups this view is bound to.
      /// </summary>
      public IEnumerable<NotificationFilter> NotificationFilters { get; }
      /// <inheritdoc />
      public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
      {
         // Adding and removing handlers does nothing, so no subscriber is ever called from this
         // view model.
         add { }
         remove { }
      }
      /// <inheritdoc />
      public bool CanGoBack => true;
      /// <inheritdoc />
      public bool CanGoBackToRoot => true;

      /// <summary>
      /// Constructo
      /// </summary>
      public MarineToolsViewModel(IAccount account,
          INavigationService navigationService,
          ActiveItem activeItem,
          IIndex<ManageTabs, IManagementTab> tabs)
      {
         // Account is checked first because both VesselName and the notification filters below
         // dereference it.
         if (account == null)
            throw new ArgumentNullException(nameof(account));
         if (navigationService == null)
            throw new ArgumentNullException(nameof(navigationService));
         if (activeItem == null)
            throw new ArgumentNullException(nameof(activeItem));
         if (tabs == null)
            throw new ArgumentNullException(nameof(tabs));

         // Assigning through the property, rather than the field, raises change notifications for
         // Account and VesselName during construction.
         Account = account;
         m_navigationService = navigationService;
         m_activeItem = activeItem;

         // Tabs are resolved once here, so the list stays fixed for the life of this view model in
         // the order devices, utilities, manuals.
         Tabs = new List<IManagementTab>
         {
            tabs[ManageTabs.MarineDevices],
            tabs[ManageTabs.MarineUtilities],
            tabs[ManageTabs.MarineManuals]
         };
         // The four groups are this class's own group, the vessel-name editor's group, the account
         // GUID and the status tag MarineUtils builds from that GUID. All four use the GUID from
         // construction, which is why a later Account swap is only accepted for the same GUID.
         NotificationFilters = new[]
         {
            NotificationFilter.CreateFilter(MarineToolsNotifications),
            NotificationFilter.CreateFilter("Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement.EditVesselNameViewModel"),
            NotificationFilter.CreateFilter(Account.CustomerGuid),
            NotificationFilter.CreateFilter(MarineUtils.GetAccountStatusTag(account.CustomerGuid))
         };

         // This handler must be removed again in Dispose.
         m_activeItem.ActiveAccountUpdated += OnActiveAccountUpdated;
         EditVesselNameCommand = new RelayCommand(() =>
         {
            // Uses the constructor parameter, which is the same instance stored in
            // m_navigationService.
            navigationService.ShowModal<EditVesselNameViewModel>(true, ModalType.Generic);
         });
      }

      /// <inheritdoc />
      public void Dispose()
      {
         // Detaches the constructor's handler so a disposed view model no longer receives account
         // updates.
         m_activeItem.ActiveAccountUpdated -= OnActiveAccountUpdated;
      }

      /// <inheritdoc />
      public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
      {
         // Navigating away is never blocked, in any direction.
         return true;
      }

      private void OnActiveAccountUpdated(object sender, IAccount e)
      {
         // Updates for other accounts are ignored. Matching on the GUID keeps the notification
         // filters, which were built from the original GUID, valid after the swap.
         if (Account.CustomerGuid == e?.CustomerGuid)
         {
            // Changes may include subscription, cam reporting status
            Account = e;
         }
      }
   }
}

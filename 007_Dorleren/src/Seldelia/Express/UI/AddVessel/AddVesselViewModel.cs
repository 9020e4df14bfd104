/*
 * Runs a multi-step wizard that attaches a vessel, display device or chart card to a marine
 * account, then registers the pending item and reports the result with banners, modals and
 * navigation. The constructor takes the item being added out of a shared PendingItem and builds
 * the step list. MoveNextWizardStep writes each finished step's account back into that PendingItem
 * and picks the next step's view model by key. When the steps run out, or the account step reports
 * that the vessel already exists, OnFinished adds the account if needed and refreshes the chart
 * cache. It then hands off to one of three CompleteAsync overloads, chosen by what the pending
 * item holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using DeviceXmlUtil;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Utility;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.MarineAccountService;
using Networking.Omt.Dto.MarineChartService;
using RegistrationStatus = Networking.Omt.Dto.MarineAccountService.RegistrationStatus;

// ReSharper disable InconsistentNaming
namespace Dorleren.Omt.Express.UI.AddVessel
{
    /// <summary>
    /// A wizard whose steps are ICompletable view models, grouped under titled bubbles. Step and
    /// bubble keys are strings whose value is their own constant name.
    /// </summary>
    public class AddVesselViewModel : PageWizardViewModelBase<ICompletable>
    {
        /// <summary>
        /// Step keys registered by InitSteps and matched in MoveNextWizardStep to choose each
        /// step's view model.
        /// </summary>
        public const string AddVesselStepAccount = nameof(AddVesselStepAccount);
        public const string AddVesselStepAccountSignedIn = nameof(AddVesselStepAccountSignedIn);
        public const string AddVesselStepSettings = nameof(AddVesselStepSettings);

        /// <summary>
        /// Bubble keys group steps under a header, and GetBubbleTitle turns them into resource
        /// strings.
        /// </summary>
        private const string AddVesselBubbleAccount = nameof(AddVesselBubbleAccount);
        private const string AddVesselBubbleSettings = nameof(AddVesselBubbleSettings);
        private readonly INavigationService m_navigationService;
        private readonly INotificationManager m_notificationManager;
        private readonly IDeviceService m_deviceService;
        private readonly IAccountService m_accountService;
        private readonly MarineAccountViewModel m_marineAccountVm;
        private readonly MarineAccountSignedInViewModel m_marineAccountSignedInVm;
        private readonly Owned<ItemsViewModel.Factory> m_itemsModalFactory;
        private readonly Func<CustomerGuid, AddVesselSettingsViewModel> m_marineSettingsVmFactory;
        private readonly MarineUtils m_utils;
        /// <summary>
        /// Shared item that carries the account chosen so far along with the device, display device
        /// or chart being added. Steps write Account into it as they finish.
        /// </summary>
        private readonly PendingItem m_pendingItem;
        private readonly ImageManager m_imageManager;
        private readonly Func<CustomerGuid, IMarineAccountService> _marineAccountServiceFactory;
        private readonly Func<CustomerGuid, IMarineChartService> _marineChartServiceFactory;
        /// <summary>
        /// The three candidates are read once in the constructor, and OnFinished checks them in the
        /// order vessel, display device, chart.
        /// </summary>
        private readonly IClientDevice m_vessel;
        private readonly DisplayDevice m_device;
        private readonly GmaContent m_gmaChart;
        /// <summary>
        /// Set from the account step. When true, the wizard finishes early and OnFinished skips
        /// AddAccountAsync.
        /// </summary>
        private bool m_vesselAlreadyExists;

        public AddVesselViewModel(INavigationService navigationService,
            INotificationManager notificationManager,
            IDeviceService deviceService,
            IAccountService accountService,
            MarineAccountViewModel marineAccountVm,
            MarineAccountSignedInViewModel marineAccountSignedInVm,
            Owned<ItemsViewModel.Factory> itemsModalFactory,
            Func<CustomerGuid, AddVesselSettingsViewModel> marineSettingsVmFactory,
            MarineUtils marineUtils,
            PendingItem pendingItem,
            ImageManager imageManager,
            Func<CustomerGuid, IMarineAccountService> marineAccountServiceFactory,
            Func<CustomerGuid, IMarineChartService> marineChartServiceFactory)
            : base(navigationService, notificationManager)
        {
            this.m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            this.m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            this.m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            this.m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
            this.m_marineAccountVm = marineAccountVm ?? throw new ArgumentNullException(nameof(marineAccountVm));
            this.m_marineAccountSignedInVm = marineAccountSignedInVm ?? throw new ArgumentNullException(nameof(marineAccountSignedInVm));
            this.m_itemsModalFactory = itemsModalFactory ?? throw new ArgumentNullException(nameof(itemsModalFactory));
            this.m_marineSettingsVmFactory = marineSettingsVmFactory ?? throw new ArgumentNullException(nameof(marineSettingsVmFactory));
            this.m_utils = marineUtils ?? throw new ArgumentNullException(nameof(marineUtils));
            this.m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));
            _marineAccountServiceFactory = marineAccountServiceFactory;
            _marineChartServiceFactory = marineChartServiceFactory;
            this.m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            this.m_vessel = pendingItem.Device;
            this.m_device = pendingItem.DisplayDevice;
            this.m_gmaChart = pendingItem.GmaChart;
            // Flags the shared pending item as being in account-adding mode before the steps are
            // built.
            pendingItem.IsAddingAccount = true;

            // InitSteps reads m_pendingItem.Account, so it must run after m_pendingItem is
            // assigned.
            InitSteps();
        }

        public override bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Leaving is allowed when the current step is not INavigateAware. Otherwise the
            // current step decides.
            return !(CurrentStep is INavigateAware navigateAware) || navigateAware.OnNavigateAway(direction, args);
        }

        protected override void MoveNextWizardStep()
        {
            // Before advancing, the account from the step that just completed is copied into the
            // pending item, so later steps and OnFinished see it.
            if (CurrentStep is MarineAccountViewModel marineAccountVm)
            {
                m_pendingItem.Account = marineAccountVm.Account;
                m_vesselAlreadyExists = marineAccountVm.VesselAlreadyExists;
                // An existing vessel skips all remaining steps, and the flag also stops OnFinished
                // from adding the account again.
                if (m_vesselAlreadyExists)
                {
                    OnFinished();
                    return;
                }
            }
            else if (CurrentStep is AddVesselSettingsViewModel marineSettings)
            {
                m_pendingItem.Account = marineSettings.Account;
            }

            // A null next key means the step list is exhausted.
            if (NextStepKey == null)
            {
                OnFinished();
                return;
            }

            ICompletable viewModel;
            switch (NextStepKey)
            {
                case AddVesselStepAccount:
                    viewModel = m_marineAccountVm;
                    break;
                case AddVesselStepAccountSignedIn:
                    viewModel = m_marineAccountSignedInVm;
                    break;
                case AddVesselStepSettings:
                    // A fresh settings view model is built for the chosen account. Account must
                    // already be set by an earlier step, and its CustomerGuid string must parse as
                    // a Guid, or the Guid constructor throws.
                    viewModel = m_marineSettingsVmFactory(new CustomerGuid(new Guid(m_pendingItem.Account.CustomerGuid)));
                    break;
                // An unrecognised key yields a step with a null view model.
                default:
                    viewModel = null;
                    break;
            }

            SetNewStep(new KeyedStep(NextStepKey, viewModel));
        }

        /// <summary>
        /// Keys other than the two bubble keys get an empty title.
        /// </summary>
        protected override string GetBubbleTitle(string bubbleKey)
        {
            switch (bubbleKey)
            {
                case AddVesselBubbleAccount:
                    return Properties.Resources.WizardAccount;
                case AddVesselBubbleSettings:
                    return Properties.Resources.Settings;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Order matters. First the account is added, and a failure there ends in OnFailed with
        /// nothing registered. Then the charts cache is refreshed, and a failure there is only
        /// logged. Last, the item is registered.
        /// </summary>
        protected override async void OnFinished()
        {
            // add account
            var account = m_pendingItem.Account;
            if (!m_vesselAlreadyExists)
            {
                try
                {
                    await m_accountService.AddAccountAsync(account);
                }
                catch (Exception e)
                {
                    OnFailed(e);
                    return;
                }
            }

            try
            {
                // The fetched charts are discarded. The call is kept for its effect of refreshing
                // the customer's chart cache, and it goes through the cache rather than bypassing
                // it.
                var locale = Service.Shared.Locale.LocaleHelper.GetDorlerenLocale(account.Country.Locale);
                var _ = await _marineChartServiceFactory(new CustomerGuid(new Guid(account.CustomerGuid))).GetChartsForCustomerAsync(locale, bypassCache: false);
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Refreshing the charts cache failed, ignoring the failure");
            }

            
            // A vessel wins only if its registration extension lists at least one unit ID or GMA.
            // For example, a vessel with no unit IDs but one GMA takes the vessel path, while a
            // vessel with neither falls through to the display device or chart. With none of the
            // three, only the setup-complete banner is shown.
            if(m_vessel?.XmlDevice?.Extensions?.RegisterExtension?.UnitIds?.Any() == true || m_vessel?.XmlDevice?.Extensions?.RegisterExtension?.GMAs?.Any() == true)
            {
                await CompleteAsync(m_vessel);
            }
            else if(m_device != null)
            {
                await CompleteAsync(m_device);
            }
            else if(m_gmaChart != null)
            {
                await CompleteAsync(m_gmaChart);
            }
            else
            {
                OnCompleted();
            }
        }

        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Cancelling the wizard returns straight to the root page without adding anything.
        /// </summary>
        protected override void OnAborted()
        {
            m_navigationService.GoBackToRoot();
        }

        /// <summary>
        /// May be called with a null exception. It logs, posts an error banner under the device hub
        /// tag and returns to the root with non-user navigation args.
        /// </summary>
        protected override void OnFailed(Exception e = null)
        {
            Logger.Warn(e, "Failed add vessel wizard");

            var errorMessageBanner = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Error,
                Properties.Resources.AddVesselError,
                "Dorleren.Omt.Express.UI.DeviceHub.DeviceHubNotifications");

            m_notificationManager.AddNotification(errorMessageBanner);
            m_navigationService.GoBackToRoot(NavigationArgs.NonUser);
        }

        /// <summary>
        /// With no account yet, the account step is followed by settings under the Settings bubble.
        /// With an existing account, the signed-in step is added before settings in that bubble.
        /// </summary>
        private void InitSteps()
        {
            AddStep(AddVesselBubbleAccount, AddVesselStepAccount);
            if (m_pendingItem?.Account == null)
            {
                AddStep(AddVesselBubbleSettings, AddVesselStepSettings);
            }
            else
            {
                AddStep(AddVesselBubbleSettings, AddVesselStepAccountSignedIn, AddVesselStepSettings);
            }
        }
                
        /// <summary>
        /// Used when there is nothing to register. It navigates to the account's dashboard and
        /// posts a success banner tagged with the customer GUID.
        /// </summary>
        private void OnCompleted()
        {
            var marineTagCustomerGuid = m_pendingItem.Account.CustomerGuid;
            m_navigationService.NavigateToDashboard(m_pendingItem.Account);
            m_notificationManager.AddNotification(NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Success,
                Properties.Resources.SetupComplete,
                MarineUtils.GetMarineSetupTag(marineTagCustomerGuid)));
        }

        /// <summary>
        /// Registers a single display device to the pending account. An exception ends in OnFailed.
        /// NotRegistered or Unknown still counts as setup complete but adds a modal explaining the
        /// problem. Any other status posts a banner naming the device model.
        /// </summary>
        private async Task CompleteAsync(DisplayDevice device)
        {
            var account = m_pendingItem.Account;
            MarineUtils.AddDeviceStatus status;
            try
            {
                status = await m_utils.AddDeviceAsync(device, account);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Add device failed");
                OnFailed(e);
                return;
            }

            // Both statuses post a success banner for the account setup itself, because only the
            // device registration failed.
            if (status == MarineUtils.AddDeviceStatus.NotRegistered || status == MarineUtils.AddDeviceStatus.Unknown)
            {
                var marineTagCustomerGuid = account.CustomerGuid;

                var banner = NotificationBanner.CreateNotification(
                   NotificationType.WorkStatus,
                   NotificationDisplayType.Success,
                   Properties.Resources.SetupComplete,
                   MarineUtils.GetMarineSetupTag(marineTagCustomerGuid));
                m_notificationManager.AddNotification(banner);
                var devices = new[] { device };
                var helpLink = new Hyperlink(Properties.Resources.ContactUs, new Uri("https://www.vendor.example/support"));
                // NotRegistered gets the registration-failed description, while Unknown asks the
                // user to contact customer care.
                var label = (status == MarineUtils.AddDeviceStatus.NotRegistered)
                    ? Properties.Resources.MarineRegistrationFailedDescription
                    : Properties.Resources.ContactCustomerCareForMoreInfo;

                var itemsModal = m_itemsModalFactory.Value(
                    devices,
                    Properties.Resources.MarineRegistrationFailedHeader,
                    label,
                    helpLink);
                // The modal is shown before navigating to the dashboard.
                m_navigationService.ShowModal(itemsModal);

                m_navigationService.NavigateToDashboard(account);
            }
            else
            {

                m_navigationService.NavigateToDashboard(account);
                var banner = NotificationBanner.CreateNotification(
                   NotificationType.WorkStatus,
                   NotificationDisplayType.Success,
                   string.Format(Properties.Resources.SetupCompleteDeviceRegistered, device.DeviceModel),
                   MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                m_notificationManager.AddNotification(banner);
            }
        }

        /// <summary>
        /// Registers one chart card to the pending account and maps the first result's status to a
        /// banner, a modal, or both.
        /// </summary>
        private async Task CompleteAsync(GmaContent gma)
        {
            var account = m_pendingItem.Account;
            RegistrationStatus modalStatus;
            try
            {
                var response = await _marineAccountServiceFactory(new CustomerGuid(new Guid(account.CustomerGuid))).RegisterCardsToCustomerAsync(new[] { gma.Gma });
                // The chart cache is refreshed only when at least one entry succeeded, and a
                // failed refresh is only logged.
                if (response.Any(x => x.StatusCode == RegistrationStatus.Success))
                {
                    try
                    {
                        var locale = LocaleHelper.GetDorlerenLocale(account.Country.Locale);
                        var _ = await _marineChartServiceFactory(new CustomerGuid(new Guid(account.CustomerGuid))).GetChartsForCustomerAsync(locale, false);
                    }
                    catch(Exception e)
                    { 
                        Logger.Warn(e, $"Clearing the charts cache failed, ignoring the failure");
                    }
                }
                // A null response maps to Unknown. An empty response makes First throw, which the
                // catch below turns into the error banner.
                modalStatus = response?.First()?.StatusCode ?? RegistrationStatus.Unknown;
            }
            catch (Exception e)
            {
                // Any failure while registering sends the user to the dashboard with a chart
                // registration error banner.
                Logger.Warn(e, $"Adding chart from hub failed");
                m_navigationService.NavigateToDashboard(account);
                var bannerFail = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error,
                    Properties.Resources.RegisterChartError,
                    MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                m_notificationManager.AddNotification(bannerFail);
                return;
            }

            switch (modalStatus)
            {
                case RegistrationStatus.NotFound:
                case RegistrationStatus.AlreadyRegistered:
                    {
                        var banner = NotificationBanner.CreateNotification(
                            NotificationType.WorkStatus,
                            NotificationDisplayType.Success,
                            Properties.Resources.SetupComplete,
                            MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                        m_notificationManager.AddNotification(banner);

                        var charts = new List<DisplayChartViewModel> { new DisplayChartViewModel(gma.Name, gma.GraphicUrl?.OriginalString) };
                        // NotFound means no coverage, so it uses the registration-failed
                        // description with a contact link. AlreadyRegistered uses the card-failed
                        // text and no link.
                        var noCoverage = (modalStatus == RegistrationStatus.NotFound);
                        var helpLink = (modalStatus == RegistrationStatus.NotFound) ? new Hyperlink(Properties.Resources.ContactUs, new Uri("https://www.vendor.example/support")) : null;
                        var label = noCoverage
                            ? Properties.Resources.MarineRegistrationFailedDescription
                            : Properties.Resources.MarineHubCardRegistrationFailed;
                        var itemsModal = m_itemsModalFactory.Value(
                            charts,
                            Properties.Resources.MarineRegistrationFailedHeader,
                            label,
                            helpLink);
                        m_navigationService.ShowModal(itemsModal);

                        m_navigationService.NavigateToDashboard(account);
                    }
                    break;
                // A card already registered to this same customer is reported the same way as a
                // new registration.
                case RegistrationStatus.Success:
                case RegistrationStatus.AlreadyRegisteredToCustomer:
                    {
                        m_navigationService.NavigateToDashboard(account);
                        var bannerSuccess = NotificationBanner.CreateNotification(
                            NotificationType.WorkStatus,
                            NotificationDisplayType.Success,
                            string.Format(Properties.Resources.SetupCompleteDeviceRegistered, gma.Name),
                            MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                        m_notificationManager.AddNotification(bannerSuccess);
                    }
                    break;
                // Any other status, Unknown included, gets the error banner.
                default:
                    {
                        m_navigationService.NavigateToDashboard(account);
                        var bannerFail = NotificationBanner.CreateNotification(
                            NotificationType.WorkStatus,
                            NotificationDisplayType.Error,
                            Properties.Resources.RegisterChartError,
                            MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                        m_notificationManager.AddNotification(bannerFail);
                    }
                    break;
            }
        }

        /// <summary>
        /// Registers a vessel together with its networked devices and charts. Afterwards it shows
        /// one modal for items that failed to register, and a banner whose link opens a modal of
        /// the items that were added.
        /// </summary>
        private async Task CompleteAsync(IClientDevice device)
        {
            var locale = LocaleHelper.GetDorlerenLocale(false);
            // One content request per networked GMA starts here, before AddVesselAsync, so the
            // requests run while the vessel is being registered. The chart service is obtained
            // with a null customer argument.
            var networkedGmaChartRequests = device.XmlDevice.Extensions?.RegisterExtension?.GMAs?.Select(gma => _marineChartServiceFactory(null).GetGmaContentAsync(locale, gma)).ToList() ?? new List<Task<GmaContent>>();
            var account = m_pendingItem.Account;
            AddVesselResponse addResponse = null;
            try
            {
                addResponse = await m_utils.AddVesselAsync(device, account);
                // If the add response carries an account, later navigation and banners use it
                // instead of the pending one.
                account = addResponse?.Account ?? account;
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Add vessel failed");
                OnFailed(e);
                return;
            }

            // Unit IDs come from the registration extension, widened to long to match identifiers
            // parsed from service content.
            var networkUnitIds = device.XmlDevice.Extensions?.RegisterExtension?.UnitIds?.Select(i => (long)i).ToList() ?? new List<long>();
            var networkedGmas = new List<GmaContent>();
            try
            {
                // Waits for every content request. If some fail, it only logs, so the successful
                // ones can still be used below.
                await Nito.AsyncEx.TaskExtensions.WhenAll(networkedGmaChartRequests);
            }
            catch (Exception e)
            {
                //wait for all of the requests, grab the ones that were successful, log the others
                Logger.Warn(e, $"Failed to get the content for some networked gmas.");
            }
            // Faulted requests are skipped. Service-type content adds its identifier as a unit ID
            // when it parses and is not already listed: a service with identifier "42" adds 42
            // once, even if it appears twice. All other content is kept as a chart.
            foreach (var request in networkedGmaChartRequests.Where(x => !x.IsFaulted))
            {
                var gma = request.Result;
                if (gma.Type == ContentType.Service)
                {
                    if (long.TryParse(gma.Identifier, out var unitId) && !networkUnitIds.Contains(unitId))
                    {
                        networkUnitIds.Add(unitId);
                    }
                }
                else
                {
                    networkedGmas.Add(gma);
                }
            }

            // The vessel's own device always comes first, so it can be matched even if looking up
            // the networked devices fails.
            var networkDisplayDevices = new List<DisplayDevice>() { device.Device.AsDisplayDevice() };
            // Display info is fetched only when there are unit IDs. A failure is logged and leaves
            // just the vessel's device in the list.
            if(networkUnitIds.Any())
            {
                var ddiRequest = new DeviceDisplayInfoRequest
                {
                    UnitIds = networkUnitIds,
                    Locale = LocaleHelper.GetDorlerenLocale(false),
                    CacheLevel = RequestCacheLevel.AllowCache
                };

                try
                {
                    var ddiResponse = await m_deviceService.GetDeviceDisplayInfoAsync(ddiRequest);
                    networkDisplayDevices.AddRange(ddiResponse.DisplayDevices.ToList());
                }
                catch(Exception e)
                {
                    Logger.Warn(e, $"Failed to get display info for networked devices.");
                }
            }

            // This check comes after the content and display lookups, so those results are
            // gathered even when the add returned nothing.
            if (addResponse == null)
            {
                m_navigationService.NavigateToDashboard(account);
                var banner = NotificationBanner.CreateNotification(
                   NotificationType.WorkStatus,
                   NotificationDisplayType.Error,
                   Properties.Resources.RegisterDeviceError,
                   MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                m_notificationManager.AddNotification(banner);
                return;
            }

            //show modal for those not being able to be registered
            if (addResponse.UnregisteredDevices.Any() || addResponse.UnregisteredCharts.Any())
            {
                // Devices are matched by unit ID cast to uint and charts by GMA, so items whose
                // content or display info failed to load do not appear in the modal.
                var unregisteredDevices = networkDisplayDevices.Where(x => addResponse.UnregisteredDevices.Contains((uint)x.UnitId)).ToList();
                var unregisteredGmaCharts = networkedGmas.Where(x => addResponse.UnregisteredCharts.Contains(x.Gma)).ToList();

                var unregisteredItems = new List<object>();
                unregisteredItems.AddRange(DisplayDeviceGroupViewModel.CreateModelsFromDevices(unregisteredDevices, m_imageManager));
                unregisteredItems.AddRange(unregisteredGmaCharts);

                var helpLink = new Hyperlink(Properties.Resources.ContactUs, new Uri("https://www.vendor.example/support"));
                var regFailureModal = m_itemsModalFactory.Value(
                    unregisteredItems,
                    Properties.Resources.MarineRegistrationFailedHeader,
                    Properties.Resources.ContactCustomerCareForMoreInfo,
                    helpLink);
                m_navigationService.ShowModal(regFailureModal);
            }

            ItemsViewModel itemsModal = null;
            // The added-items modal is not shown directly. It opens only from the link on the
            // success banner.
            if (addResponse.RegisteredDevices.Any() || addResponse.RegisteredCharts.Any())
            {
                var registeredDevices = networkDisplayDevices.Where(x => addResponse.RegisteredDevices.Contains((uint)x.UnitId)).ToList();
                var registeredGmaCharts = networkedGmas.Where(x => addResponse.RegisteredCharts.Contains(x.Gma)).ToList();

                var addedItems = new List<object>();
                addedItems.AddRange(DisplayDeviceGroupViewModel.CreateModelsFromDevices(registeredDevices, m_imageManager));
                addedItems.AddRange(registeredGmaCharts);

                itemsModal = m_itemsModalFactory.Value(
                    addedItems,
                    Properties.Resources.ProductsRegistered,
                    null,
                    null);

                // The lambda captures itemsModal, which is already built when the link is created.
                var link = new NotificationLink(Properties.Resources.ProductsRegistered, () => m_navigationService.ShowModal(itemsModal));
                var banner = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Success,
                    Properties.Resources.SetupComplete,
                    MarineUtils.GetMarineSetupTag(account.CustomerGuid),
                    link);

                m_notificationManager.AddNotification(banner);
                m_navigationService.NavigateToDashboard(account);
            }
            else
            {
                // With nothing newly registered, a plain setup-complete banner is posted after
                // navigating to the dashboard.
                m_navigationService.NavigateToDashboard(account);
                var banner = NotificationBanner.CreateNotification(
                   NotificationType.WorkStatus,
                   NotificationDisplayType.Success,
                   Properties.Resources.SetupComplete,
                   MarineUtils.GetMarineSetupTag(account.CustomerGuid));
                m_notificationManager.AddNotification(banner);
            }
        }
    }
}

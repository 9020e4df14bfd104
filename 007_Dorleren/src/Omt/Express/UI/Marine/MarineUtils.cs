/*
 * Provides the marine account helpers used by the UI: picking an account-status banner from a
 * charts response, opening the marine device-detection wizard, and registering devices, companion
 * units and chart cards with the per-customer marine services. Each registration method turns the
 * account's CustomerGuid string into a CustomerGuid, asks the two service factories for services
 * scoped to that customer, and calls the account service only after the backend has registered the
 * units. Banner links and the add-chart modal both lead to the same wizard through the navigation
 * service. The active item supplies the account for banners and the wizard; the async methods take
 * the account as an argument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.AddDevice;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.MarineAccountService;
using Networking.Omt.Dto.MarineChartService;
using Nito.AsyncEx;
using System.Collections.Immutable;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using ChartsForCustomerResponse = Networking.Omt.Dto.MarineChartService.ChartsForCustomerResponse;
using ChartSubscription = Networking.Omt.Dto.MarineSubscriptionService.ChartSubscription;
using CustomerAccountStatus = Networking.Omt.Dto.MarineChartService.CustomerAccountStatus;
using GmaContent = Networking.Omt.Dto.MarineChartService.GmaContent;
using IMarineChartService = Networking.Omt.IMarineChartService;
using IMarineAccountService = Networking.Omt.IMarineAccountService;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class MarineUtils
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly INavigationService m_navService;
        private readonly IAccountService m_accountService;
        private readonly DeviceDetectionViewModel.Factory m_detectionVMFactory;
        private readonly ISubService _subService;
        /// <summary>
        /// Both factories take the customer's id and return a service for that customer; the async
        /// methods below call them with the account's CustomerGuid parsed as a Guid.
        /// </summary>
        private readonly Func<CustomerGuid, IMarineAccountService> _marineAccountServiceFactory;
        private readonly Func<CustomerGuid, IMarineChartService> _marineChartServiceFactory;
        private readonly IAuthManager _authManager;
        private readonly IActiveItem m_activeItem;

        public MarineUtils(
            INavigationService navService,
            IAccountService accountService,
            IActiveItem activeItem,
            DeviceDetectionViewModel.Factory detectionVMFactory,
            ISubService subService,
            Func<CustomerGuid, IMarineAccountService> marineAccountServiceFactory,
            Func<CustomerGuid, IMarineChartService> marineChartServiceFactory,
            IAuthManager authManager)
        {
            // Only navService, accountService, detectionVMFactory and activeItem are rejected when
            // null; the other four dependencies are stored as passed.
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
            m_detectionVMFactory = detectionVMFactory ?? throw new ArgumentNullException(nameof(detectionVMFactory));

            _subService = subService;
            _marineAccountServiceFactory = marineAccountServiceFactory;
            _marineChartServiceFactory = marineChartServiceFactory;
            _authManager = authManager;
            m_activeItem = activeItem ?? throw new ArgumentNullException(nameof(activeItem));
        }

        /// <summary>
        /// Builds a tag from the customer guid and the enum member's name, so guid "1234" gives
        /// "1234.AccountState"; each banner from GetNotification carries this tag for the active
        /// account.
        /// </summary>
        public static string GetAccountStatusTag(string customerGuid)
        {
            return $"{customerGuid}.{NotificationType.AccountState}";
        }

        /// <summary>
        /// With no argument the tag is "0.MarineSetup".
        /// </summary>
        public static string GetMarineSetupTag(string customerGuid = "0")
        {
            return $"{customerGuid}.{NotificationType.MarineSetup}";
        }

        /// <summary>
        /// Returns null when there is no active account or no response; otherwise the status code
        /// picks the banner. For example, RegisteredNoDevices with no charts and no subscription
        /// gives a Warning banner with the add-charts-or-devices link, while the same status with
        /// charts gives an Info banner asking to register a device.
        /// </summary>
        public NotificationBanner GetNotification(ChartsForCustomerResponse response, ILinkProcess linkProcess, ChartSubscription chartSubscription = null)
        {
            var account = m_activeItem.Account;
            if ((account == null) || (response == null))
            {
                return null;
            }

            // The account counts as having charts if the response lists any or if a subscription
            // is passed that lists any; a null subscription counts as none.
            bool hasCharts = response.Charts.Any();
            bool hasMarineSubscription = chartSubscription != null && chartSubscription.Charts.Any();

            // Status codes not named in the cases below fall through to the null at the end, so
            // they produce no banner.
            switch (response.CustomerAccountStatus.StatusCode)
            {
                // If we don't have device orders on this account, we need to add devices 
                case CustomerAccountStatus.RegisteredNoDevices:
                    // Both links in this case call StartAddDeviceWizard when clicked, which checks
                    // for an active account again at that time.
                    if (!hasCharts && !hasMarineSubscription)
                    {
                        var noChartsOrDevicesLink = new NotificationLink(Resources.MarineAddChartsOrDevices, StartAddDeviceWizard);
                        return NotificationBanner.CreatePersistentNotification(NotificationType.AccountState, NotificationDisplayType.Warning, Resources.MarineNoChartsOrDevices, GetAccountStatusTag(account.CustomerGuid), noChartsOrDevicesLink);
                    }
                    else
                    {
                        var link = new NotificationLink(Resources.MarineRegisterADevice, StartAddDeviceWizard);
                        return NotificationBanner.CreatePersistentNotification(NotificationType.AccountState, NotificationDisplayType.Info, Resources.MarineNoDevicesRegisteredInAccount, GetAccountStatusTag(account.CustomerGuid), link);
                    }
                // If we have account state issues, we need to reach out to support...
                case CustomerAccountStatus.FraudSuspect:
                case CustomerAccountStatus.Fraud:
                    // The lambda captures linkProcess and calls it only when the link is clicked,
                    // so no browser is started while the banner is built.
                    var accountProblemLink = new NotificationLink(Resources.ContactUs, () => linkProcess.TryStart("https://www.vendor.example/support"));
                    return NotificationBanner.CreatePersistentNotification(NotificationType.AccountState, NotificationDisplayType.Warning, Resources.MarineAccountAccessLimited, GetAccountStatusTag(account.CustomerGuid), accountProblemLink);
                // We've got a good account state...we need to take other actions...
                case CustomerAccountStatus.Ok:
                    // An Ok account that has charts or a subscription breaks out of the switch and
                    // gets no banner.
                    if (!hasCharts && !hasMarineSubscription)
                    {
                        var link = new NotificationLink(Resources.MarineAddAChart, StartAddDeviceWizard);
                        return NotificationBanner.CreatePersistentNotification(NotificationType.AccountState, NotificationDisplayType.Info, Resources.MarineNoChartsRegisteredInAccount, GetAccountStatusTag(account.CustomerGuid), link);
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// Serves as the click action for the banner links; without an active account it only logs
        /// a warning and does not navigate.
        /// </summary>
        public void StartAddDeviceWizard()
        {
            if (m_activeItem.Account == null)
            {
                Logger.Warn("Tried to start the marine dashboard add without an account");
                return;
            }

            var addVM = m_detectionVMFactory.CreateMarineViewModel();
            m_navService.Navigate(addVM);
        }

        /// <summary>
        /// Outcomes reported by AddDeviceAsync; RegisteredUnknownChartQuantity means the unit was
        /// added but the chart lookup that followed threw.
        /// </summary>
        public enum AddDeviceStatus
        {
            RegisteredHasCharts,
            RegisteredNoCharts,
            RegisteredUnknownChartQuantity,
            NotRegistered,
            Unknown,
        }

        /// <summary>
        /// Registers one unit with the marine backend, adds it to the account service only if the
        /// backend result allows it, then fetches the customer's charts to report whether any
        /// exist. Null arguments throw before any service call.
        /// </summary>
        public async Task<AddDeviceStatus> AddDeviceAsync(DisplayDevice device, IAccount account)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            // new Guid throws FormatException if CustomerGuid is not a valid guid string, and that
            // exception leaves this method.
            var registrations = await _marineAccountServiceFactory(new CustomerGuid(new Guid(account.CustomerGuid))).RegisterDevicesToCustomerAsync(new[] { device.UnitId });
            // An empty result or any DoesNotExistInBackend entry is checked first, so a result
            // holding both that status and NotRegistered reports Unknown.
            if (registrations.Length == 0 || registrations.Any(s => s.StatusCode == RegistrationStatus.DoesNotExistInBackend))
            {
                return AddDeviceStatus.Unknown;
            }

            if (registrations.Any(s => s.StatusCode == RegistrationStatus.NotRegistered))
            {
                return AddDeviceStatus.NotRegistered;
            }

            // The signed UnitId is cast to uint because the account service takes unit ids as
            // uint.
            await m_accountService.AddDevicesToAccountAsync(account.CustomerGuid, new List<uint>() { (uint)device.UnitId });

            try
            {
                // The locale comes from the account's country here, which differs from
                // AddVesselAsync. A failure here does not undo the device already added to the
                // account; it only changes the reported status.
                var response = await _marineChartServiceFactory(new CustomerGuid(new Guid(account.CustomerGuid))).GetChartsForCustomerAsync(LocaleHelper.GetDorlerenLocale(account.Country.Locale));
                // Subscribers get the fresh chart list before the status is returned.
                _subService.Publish(new ChartsFoundMessage(response));
                return response.Charts.Any() ? AddDeviceStatus.RegisteredHasCharts : AddDeviceStatus.RegisteredNoCharts;
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Getting whether the account has charts failed");
                return AddDeviceStatus.RegisteredUnknownChartQuantity;
            }
        }

        /// <summary>
        /// Collects the main unit, any companion unit ids and any GMAs from the device's register
        /// extension, and sorts the GMAs into device ids or chart cards by looking up their
        /// content. It then registers devices and cards with the backend, logging and skipping each
        /// step that throws. Units that come back Registered or AlreadyRegistered are added to the
        /// account, and the response lists registered and unregistered devices and cards.
        /// </summary>
        public async Task<AddVesselResponse> AddVesselAsync(IClientDevice device, IAccount account)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            // We want to add the device and any companion devices on the customer account.
            var deviceIds = new List<long> { device.UnitId };
            // With no register extension only the main unit id is registered.
            var registerExtension = device.XmlDevice.Extensions.RegisterExtension;
            deviceIds.AddRange(registerExtension?.UnitIds.Select(i => (long)i) ?? Array.Empty<long>());

            var customerId = new CustomerGuid(new Guid(account.CustomerGuid));
            var accountService = _marineAccountServiceFactory(customerId);
            var marineChartService = _marineChartServiceFactory(customerId);
            // GetDorlerenLocale is called with no argument here, whereas AddDeviceAsync passes the
            // account country's locale.
            var locale = LocaleHelper.GetDorlerenLocale();

            var gmaCardsToRegister = new List<string>();

            // Check if we have any GMAs to fetch details about to see if they are device gmas or chart card gmas.
            if (device.XmlDevice.Extensions.RegisterExtension?.GMAs.Any() == true)
            {
                // Create a list of tasks to wait on.
                var authCardDetailsTasks= device.XmlDevice.Extensions.RegisterExtension.GMAs.Select(gma => marineChartService.GetGmaContentAsync(locale, gma)).ToList();

                // ToList on the line above starts every GMA lookup at once. Any failure from
                // WhenAll is logged and swallowed so that the lookups that did succeed are still
                // used below.
                try
                {
                    await authCardDetailsTasks.WhenAll();
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to get some gma content details during registration.");
                }

                // Process the gma content we got. Note this may have some tasks that completed with cancellation or an exception.
                // We only operate on the ones that successfully returned a value.
                foreach (var task in authCardDetailsTasks.Where(x => x.Status == TaskStatus.RanToCompletion))
                {
                    // Only tasks that ran to completion reach this loop, so Result returns the
                    // value without blocking or throwing.
                    var content = task.Result;
                    // Every content type other than DeviceGma is treated as a chart card and
                    // queued for card registration.
                    if (content.Type == ContentType.DeviceGma)
                    {
                        // This is a device gma! We need to extract the device Ids from here.
                        // Possible values returned for Identifier are "previously redeemed" and "expired", neither of which is useful to us.
                        // If it is comprised of digits, it's a device id and we can parse it.
                        if (long.TryParse(content.Identifier, out long castDeviceId))
                        {
                            // An id found here may repeat the main unit or a companion id;
                            // Distinct removes repeats before registration.
                            deviceIds.Add(castDeviceId);
                        }
                    }
                    else
                    {
                        // It's a chart card, these always get registered to the customer, try to do that later.
                        gmaCardsToRegister.Add(content.Gma);
                    }
                }
            }

            // Perform any registration tasks that we found to do as part of the device registration process.
            DeviceRegistration[] deviceRegistrations = null;
            if (deviceIds.Any())
            {
                try
                {
                    // For example, main unit 5, companion ids [5, 7] and a device GMA naming 9
                    // send [5, 7, 9]. If the call throws, deviceRegistrations stays null and both
                    // device lists in the response are null.
                    deviceRegistrations = await accountService.RegisterDevicesToCustomerAsync(deviceIds.Distinct().ToArray());
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to register devices to account.");
                }
            }

            CardRegistration[] cardRegistrations = null;
            if (gmaCardsToRegister.Any())
            {
                try
                {
                    // A failure leaves cardRegistrations null, so both card lists in the response
                    // are null rather than empty.
                    cardRegistrations = await accountService.RegisterCardsToCustomerAsync(gmaCardsToRegister.ToArray());
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to register charts to account.");
                }
            }

            // If we registered any cards or devices, fetch the customer's charts again since we may have gotten a new chart.
            if (deviceRegistrations?.Any(x => x.StatusCode == RegistrationStatus.Registered || x.StatusCode == RegistrationStatus.AlreadyRegistered) == true | cardRegistrations?.Any(x => x.StatusCode == RegistrationStatus.Registered || x.StatusCode == RegistrationStatus.AlreadyRegistered) == true)
            {
                // Runs when either registration array holds at least one Registered or
                // AlreadyRegistered entry; a null array counts as none.
                await marineChartService.GetChartsForCustomerAsync(locale);
            }

            // Assemble the result of this action.
            var registeredDevicesClean = deviceRegistrations?.Where(x => x.StatusCode == RegistrationStatus.Registered || x.StatusCode == RegistrationStatus.AlreadyRegistered).Select(x => (uint)x.UnitId).ToList();
            // Each device registration goes into exactly one of the two lists, with
            // AlreadyRegistered counted as registered; the card lists below are split the same way
            // by GMA.
            var unregisteredDevicesClean = deviceRegistrations?.Where(x => x.StatusCode != RegistrationStatus.Registered && x.StatusCode != RegistrationStatus.AlreadyRegistered).Select(x => (uint)x.UnitId).ToList();
            var registeredCardsClean = cardRegistrations?.Where(x => x.StatusCode == RegistrationStatus.Registered || x.StatusCode == RegistrationStatus.AlreadyRegistered).Select(x => x.Gma).ToList();
            var unregisteredCardsClean = cardRegistrations?.Where(x => x.StatusCode != RegistrationStatus.Registered && x.StatusCode != RegistrationStatus.AlreadyRegistered).Select(x => x.Gma).ToList();

            // Add the registered devices to the account.
            if (registeredDevicesClean?.Any() == true)
            {
                // The account returned by the account service replaces the one passed in, so the
                // response carries it; when nothing was registered the original account is
                // returned.
                account = await m_accountService.AddDevicesToAccountAsync(account.CustomerGuid, registeredDevicesClean);
            }

            return new AddVesselResponse(account, registeredDevicesClean, unregisteredDevicesClean, registeredCardsClean, unregisteredCardsClean);
        }

        /// <summary>
        /// Shows the add-chart message with two options and opens the marine detection wizard only
        /// when ShowModal returns true. Unlike StartAddDeviceWizard, it does not check for an
        /// active account first.
        /// </summary>
        public void ShowAddChartModal()
        {
            var modalViewModel = MessageViewModel.CreateMultiOptionMessage(Resources.MarineAddAChart, Resources.MarineAddAChartDescription, Resources.AddChartFromSDCard, Resources.DoThisLater);
            if (!m_navService.ShowModal(modalViewModel, true, ModalType.Generic))
            {
                return;
            }

            var addVM = m_detectionVMFactory.CreateMarineViewModel();
            m_navService.Navigate(addVM);
        }
    }
}

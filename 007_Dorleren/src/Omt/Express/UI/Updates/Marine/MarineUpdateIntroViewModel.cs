/*
 * Runs the intro screen shown before one of three marine update wizards: a chart download chosen
 * by sellable region id, a device software update, or a subscription chart. The constructor picks
 * the mode from the first non-null optional argument, starts the matching load routine and exposes
 * it as LoadTask. The chart path fetches the customer's charts, redeems free ones, builds chart
 * images from the manifest and fills in the time estimate; on failure it navigates back and shows
 * a modal or an error banner. OnContinue later reads the state the loader stored, asks for EULA
 * acceptance and navigates to the wizard built by the factory for that mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.DeviceSoftware;
using Networking.Omt.Dto.MarineChartService;
using Newtonsoft.Json;
using NLog;
using Chart = Networking.Omt.Dto.MarineSubscriptionService.Chart;
using ChartImage = Dorleren.Omt.Service.Marine.ChartImage;
using ChartAddition = Dorleren.Omt.Service.Marine.ChartAddition;
using CustomerAccountStatus = Networking.Omt.Dto.MarineChartService.CustomerAccountStatus;
using IChartInfo = Networking.Omt.Dto.MarineChartService.IChartInfo;
using ChartUpdate = Networking.Omt.Dto.MarineChartService.ChartUpdate;
using ChartManifestResponse = Networking.Omt.Dto.MarineChartService.ChartManifestResponse;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class MarineUpdateIntroViewModel : ViewModelBase
    {
        #region Factory

        /// <summary>
        /// Autofac builds this delegate: the caller supplies sellableChartRegionId and the
        /// container resolves the other constructor arguments, while Owned lets the caller dispose
        /// the view model together with its dependencies.
        /// </summary>
        public delegate Owned<MarineUpdateIntroViewModel> Factory(string sellableChartRegionId);

        #endregion

        /// <summary>
        /// The Write-Only logger instance for this class.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IAccount m_account;
        private readonly INavigationService m_navService;
        private readonly IEulaServiceAgent m_eulaAgent;
        private readonly IOperationEstimationCalculator m_estimationCalculator;
        private readonly INotificationManager m_notificationManager;
        private readonly ILinkProcess m_linkProcess;
        private readonly IMarineChartService _marineChartService;
        private readonly ISubService _subService;
        /// <summary>
        /// One wizard factory per mode; OnContinue calls only the one matching the mode chosen in
        /// the constructor.
        /// </summary>
        private readonly Func<ChartUpdateWizardRequest, Owned<MarineUpdateWizardViewModel>> m_updateWizardFactory;
        private readonly Func<MarineSwUpdateWizardRequest, Owned<MarineUpdateWizardViewModel>> m_swUpdateWizardFactory;
        private readonly Func<Chart, Owned<MarineUpdateWizardViewModel>> m_subscriptionUpdateWizardFactory;
        /// <summary>
        /// The software request, the subscription chart and the region id below select the mode; if
        /// more than one is set, the region id wins, then the software request, then the
        /// subscription chart.
        /// </summary>
        private readonly MarineSwUpdateWizardRequest m_swUpdateWizardRequest;
        private readonly Chart m_subscriptionChart;
        private readonly string m_sellableChartRegionId;

        /// <summary>
        /// Chart-mode state written by LoadChartAsync and read by OnContinue; it stays null until
        /// the load gets that far, which OnContinue checks before going on.
        /// </summary>
        private IEnumerable<ChartImage> m_images;
        private IChartInfo m_chart;
        private string m_chartName;
        private string m_timeEstimation;
        private string m_sdCardMessage;
        private bool m_accountSupportsNMaps;
        private bool m_showDorlerenMapCardMessage;
        /// <summary>
        /// Replaced by the manifest's EULA URLs in GetChartManifestAsync and handed to the EULA
        /// agent in OnContinue for the chart mode.
        /// </summary>
        private System.Uri[] _chartEulas = Array.Empty<System.Uri>();

        public MarineUpdateIntroViewModel(
            IAccount account,
            INavigationService navService,
            IEulaServiceAgent eulaAgent,
            IOperationEstimationCalculator estimationCalculator,
            INotificationManager notificationManager,
            ILinkProcess linkProcess,
            IMarineChartService marineChartService,
            ISubService subService,
            Func<ChartUpdateWizardRequest, Owned<MarineUpdateWizardViewModel>> updateWizardFactory,
            Func<MarineSwUpdateWizardRequest, Owned<MarineUpdateWizardViewModel>> swUpdateWizardFactory,
            Func<Chart, Owned<MarineUpdateWizardViewModel>> subscriptionUpdateWizardFactory,
            string sellableChartRegionId = null,
            MarineSwUpdateWizardRequest swUpdateWizardRequest = null,
            Chart subscriptionChart = null)
        {
            m_account = account ?? throw new ArgumentNullException(nameof(account));
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_eulaAgent = eulaAgent ?? throw new ArgumentNullException(nameof(eulaAgent));
            m_estimationCalculator = estimationCalculator ?? throw new ArgumentNullException(nameof(estimationCalculator));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            _marineChartService = marineChartService;
            _subService = subService;
            m_updateWizardFactory = updateWizardFactory ?? throw new ArgumentNullException(nameof(updateWizardFactory));
            m_swUpdateWizardFactory = swUpdateWizardFactory ?? throw new ArgumentNullException(nameof(swUpdateWizardFactory));
            m_subscriptionUpdateWizardFactory = subscriptionUpdateWizardFactory ?? throw new ArgumentNullException(nameof(subscriptionUpdateWizardFactory));
            m_sellableChartRegionId = sellableChartRegionId;
            m_swUpdateWizardRequest = swUpdateWizardRequest;
            m_subscriptionChart = subscriptionChart;

            // The order of these checks sets the mode precedence; if none of the three inputs is
            // set, no load starts and LoadTask stays null.
            if (m_sellableChartRegionId != null)
            {
                // The async loader runs synchronously up to its first await during construction,
                // then continues in the background while the view observes LoadTask.
                LoadTask = new TaskAdapter(LoadChartAsync(sellableChartRegionId));
            }

            else if (m_swUpdateWizardRequest != null)
            {
                LoadTask = new TaskAdapter(LoadSwUpdateAsync());
            }

            else if (m_subscriptionChart != null)
            {
                LoadTask = new TaskAdapter(LoadSubscriptionUpdateAsync());
            }

            // The commands exist in every mode; OnContinue branches on the same inputs the
            // constructor used.
            CancelCommand = new RelayCommand(OnCancel);
            ContinueCommand = new RelayCommand(OnContinue);
        }

        /// <summary>
        /// Gets the ongoing load task.
        /// </summary>
        public TaskAdapter LoadTask { get; }

        /// <summary>
        /// Gets or sets the tiem estimation message
        /// </summary>
        public string TimeEstimation
        {
            get => m_timeEstimation;
            set => Set(ref m_timeEstimation, value);
        }

        /// <summary>
        /// Gets or sets the sd card instruction message
        /// </summary>
        public string SdCardMessage
        {
            get => m_sdCardMessage;
            set => Set(ref m_sdCardMessage, value);
        }

        /// <summary>
        /// Gets or sets whether or not the map card message should be visible.
        /// </summary>
        public bool ShowDorlerenMapCardMessage
        {
            get => m_showDorlerenMapCardMessage;
            set => Set(ref m_showDorlerenMapCardMessage, value);
        }

        /// <summary>
        /// Gets or sets whether or not the current account supports N-maps.
        /// </summary>
        public bool AccountSupportsNMaps
        {
            get => m_accountSupportsNMaps;
            set => Set(ref m_accountSupportsNMaps, value);
        }

        private bool _isFusionAudio;
        public bool IsFusionAudio
        {
            get => _isFusionAudio;
            set => Set(ref _isFusionAudio, value);
        }

        public ICommand CancelCommand { get; }
        public ICommand ContinueCommand { get; }

        /// <summary>
        /// Collects each image's main download plus the downloads of its additions, skipping null
        /// ones, and asks the calculator for a total time. Only the choice of resource string
        /// depends on the estimate: 59 minutes yields the minutes text, exactly 60 minutes or more
        /// the hours text.
        /// </summary>
        private async Task<string> GetFormattedTimeEstimateAsync(IEnumerable<ChartImage> charts)
        {
            List<IDownloadable> files = new List<IDownloadable>();

            foreach (var image in charts)
            {
                if (image.Deliverable.Downloadable != null)
                {
                    files.Add(image.Deliverable.Downloadable);
                }

                files.AddRange(image.Additions.Select(x => x.Downloadable).Where(x => x != null));
            }

            TimeSpan estimate = await m_estimationCalculator.GetDownloadTimeEstimateAsync(files, 10000);

            return estimate >= TimeSpan.FromHours(1) ? Resources.MarineUpdateIntroDownloadEstimateHours : Resources.MarineUpdateIntroDownloadEstimateMinutes;
        }

        private async Task<string> GetFormattedSwUpdateTimeEstimateAsync(DeviceSoftwareUpdateResponse response)
        {
            // Pads the summed update sizes by half and rounds, e.g. 100 + 200 bytes gives 450;
            // Math.Round rounds halves to even, so a 101-byte total gives 151.5 and then 152. No
            // updates gives 0.
            long size = (long)Math.Round(response.Updates.Sum(x => x.Deliverable.SizeInBytes) * 1.5);

            TimeSpan estimate = await m_estimationCalculator.GetDownloadEstimationAsync(size);

            return estimate >= TimeSpan.FromHours(1) ? Resources.MarineUpdateSWIntroDownloadEstimateHours : Resources.MarineUpdateSWIntroDownloadEstimateMinutes;
        }

        private async Task LoadChartAsync(string regionId)
        {
            // it is intential to delay 1 second to show the loading screen even on high speed.
            var loadDelay = Task.Delay(UiConstants.MiniumExecutionTimeLong); // goal #1

            try
            {
                (IChartInfo chart, string name) = await GetChartAsync(regionId); // goal #2
                m_chart = chart;
                // Stored before redeeming so the redemption error messages below can format the
                // product name.
                m_chartName = name ?? string.Empty;

                // Redemption must succeed before the manifest is requested; a failed redemption
                // throws with a RedeemCode and the manifest call is skipped.
                await RedeemChartAsync(chart); // goal #3
                // Besides returning the images, this call sets _chartEulas and
                // AccountSupportsNMaps. The result is a deferred LINQ query, so each enumeration,
                // here and in the wizard, builds new ChartImage objects.
                m_images = await GetChartManifestAsync(m_chart); // goal #4

                // Bound properties are only published after the minimum delay, so the loading view
                // is visible for at least that long.
                await loadDelay; // await goal #1

                TimeEstimation = await GetFormattedTimeEstimateAsync(m_images); // await goal #4
                SdCardMessage = Resources.MarineUpdateIntroSDMessage;

                ShowDorlerenMapCardMessage = false;
            }
            catch (Exception ex)
            {
                // Catches failures from every step above, including the minimum-delay wait that
                // precedes the estimate.
                Logger.Warn(ex, $"Failed to get / redeem chart for {regionId}");

                // The minimum loading time is kept on the failure path too, so an error never
                // flashes the loading view away at once.
                await loadDelay; // await goal #1

                // Same back navigation as OnCancel; it happens before any modal or banner, so the
                // message appears over the earlier screen.
                m_navService.GoBackToType(typeof(ChartsViewModel), typeof(DeviceDashboard.MarineDashboardViewModel));

                if (ex is ChartPreparationException cpe)
                {
                    // Account codes come only from a 403 manifest response whose body parsed as an
                    // account status; both listed statuses share one account-error modal.
                    if (cpe.AccountCode.HasValue && (cpe.AccountCode == CustomerAccountStatus.OverTheRegistrationLimit || cpe.AccountCode == CustomerAccountStatus.Suspended))
                    {
                        Logger.Warn(ex, "Customer account was over the registration limit.");

                        // The second option opens the support page through the link process.
                        var message = MessageViewModel.CreateSingleOptionMessage(Resources.AccountError, Resources.AccountErrorCantCompleteRequest, Resources.OkButton, Resources.ContactUs, () => m_linkProcess.TryStart("https://www.support.example/support", null));

                        m_navService.ShowModal(message);
                        return;
                    }

                    // Only these two redemption codes get their own modal and return; other codes,
                    // exceptions without codes, and exceptions of any other type fall through to
                    // the error banner.
                    if (cpe.RedeemCode.HasValue)
                    {
                        switch (cpe.RedeemCode.Value)
                        {
                            case RedemptionStatus.NotFreeChart:
                                var body = string.Format(Resources.RedeemNotFreeBody, m_chartName);
                                var vm = MessageViewModel.CreateSingleOptionMessage(Resources.RedeemNotFreeTitle, body, Resources.OkButton);
                                m_navService.ShowModal(vm);
                                return;
                            case RedemptionStatus.AlreadyRedeemed:
                                var body2 = string.Format(Resources.RedeemAlreadyOwnBody, m_chartName);
                                var vm2 = MessageViewModel.CreateSingleOptionMessage(Resources.UpToDate, body2, Resources.OkButton);
                                m_navService.ShowModal(vm2);
                                return;
                        }
                    }
                }

                // The banner is tied to the current customer's GUID.
                var banner = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.ErrorDownloadingChart, m_account.CustomerGuid);
                m_notificationManager.AddNotification(banner);
            }
        }

        /// <summary>
        /// Unlike the chart path, there is no try/catch and no minimum delay; an exception here
        /// surfaces only through the task in LoadTask.
        /// </summary>
        private async Task LoadSwUpdateAsync()
        {
            TimeEstimation = await GetFormattedSwUpdateTimeEstimateAsync(m_swUpdateWizardRequest.DeviceSwUpdateResponse);

            SdCardMessage = Resources.MarineUpdateSWIntroMessage;
            ShowDorlerenMapCardMessage = true;
            AccountSupportsNMaps = true;
            // A non-null XmlDevice sets IsFusionAudio; nothing here resets it to false.
            if (m_swUpdateWizardRequest.XmlDevice != null)
            {
                IsFusionAudio = true;
            }
        }

        /// <summary>
        /// Makes no service calls: the estimate is the fixed hours text and no manifest is read.
        /// </summary>
        private async Task LoadSubscriptionUpdateAsync()
        {
            TimeEstimation = Resources.MarineUpdateSWIntroDownloadEstimateHours;
            SdCardMessage = Resources.MarineSubscriptionIntroSdMessage;
            AccountSupportsNMaps = true;
        }

        /// <summary>
        /// Only a ChartUpdate flagged as free is redeemed; any other chart info passes through
        /// unchanged.
        /// </summary>
        private async Task RedeemChartAsync(IChartInfo chart)
        {
            if (chart is ChartUpdate chartUpdate && chartUpdate.IsFree)
            {
                var redeemResponse = await _marineChartService.RedeemChartAsync(chartUpdate.DownloadPartNumber);

                if (redeemResponse.StatusCode != RedemptionStatus.Success)
                {
                    // Carries the redemption status so LoadChartAsync can pick a matching modal.
                    throw new ChartPreparationException(null, redeemResponse.StatusCode, $"Redeem failed for SCRID {chartUpdate.SellableChartRegionId}");
                }

                // The chart-list refresh is started but not awaited; its result and any exception
                // are discarded.
                _ = _marineChartService.GetChartsForCustomerAsync(m_account.Country.Locale.GetDorlerenLocale(), false);
            }
        }

        /// <summary>
        /// Maps the manifest response to ChartImage objects. Every image and addition shares one
        /// DownloadHosts set built from the response, and each addition reuses its parent image's
        /// update key.
        /// </summary>
        private async Task<IEnumerable<ChartImage>> GetChartManifestAsync(IChartInfo chart)
        {
            try
            {
                ChartManifestResponse manifestResponse = await _marineChartService.GetChartManifestAsync(m_account.Country.Locale.GetDorlerenLocale(), chart.SellableChartRegionId);

                _chartEulas = manifestResponse.EulaUrls;

                AccountSupportsNMaps = manifestResponse.DoesAccountSupportNMaps ?? false;

                DownloadHosts hosts = new DownloadHosts(manifestResponse.DownloadHosts.ForegroundPrimaryHost,
                    manifestResponse.DownloadHosts.BackgroundPrimaryHost,
                    manifestResponse.DownloadHosts.FailoverHosts);

                // The projection runs only when the result is enumerated, so image mapping happens
                // after this method returns and outside its try.
                return manifestResponse.Images.Select(x =>
                {
                    UpdateKey updateKey = new UpdateKey(UpdateType.MarineChart, x.PartNumber);

                    var deliverable = new ContentDeliverable(
                        updateKey,
                        x.ContentDeliverable.DownloadUrl,
                        x.ContentDeliverable.DownloadManifestUrl,
                        hosts,
                        x.ContentDeliverable.Md5,
                        x.ContentDeliverable.SizeInBytes);

                    var additions = x.Additions.Select(y =>
                        new ChartAddition(
                            updateKey,
                            y.PartNumber, new ContentDeliverable(
                                updateKey,
                                y.ContentDeliverable.DownloadUrl,
                                y.ContentDeliverable.DownloadManifestUrl,
                                hosts,
                                y.ContentDeliverable.Md5,
                                y.ContentDeliverable.SizeInBytes)));

                    return new ChartImage(updateKey, x.PartNumber, deliverable, manifestResponse.EulaUrls, x.PreviewUrl, additions);
                });
            }
            catch (RestRequestException e) when (e.Response.StatusCode == HttpStatusCode.Forbidden)
            {
                CustomerAccountStatus? accountStatus = null;

                try
                {
                    // The 403 body is read as an account-status JSON value; if it can't be parsed,
                    // accountStatus stays null.
                    accountStatus = JsonConvert.DeserializeObject<CustomerAccountStatus>(e.Response.Content);
                }
                catch
                {
                    //Do nothing... It probably wasn't json.
                }

                // Carries the parsed account status, or null, so LoadChartAsync can choose the
                // account-error modal.
                throw new ChartPreparationException(accountStatus, null, $"Get chart manifest failed for SCRID {chart.SellableChartRegionId}");
            }
        }

        /// <summary>
        /// Returns the first match in response order. Within each chart its own region id is
        /// checked before that of its pending update, so if chart A has region "X" and a later
        /// chart's update also has "X", chart A is returned.
        /// </summary>
        private async Task<Tuple<IChartInfo, string>> GetChartAsync(string regionId)
        {
            ChartsForCustomerResponse response = await _marineChartService.GetChartsForCustomerAsync(m_account.Country.Locale.GetDorlerenLocale(), false);

            // The fetched list is published before the search, so subscribers receive it even when
            // no chart matches.
            _subService.Publish(new ChartsFoundMessage(response));

            foreach (var chart in response.Charts)
            {
                if (chart.SellableChartRegionId == regionId)
                {
                    return Tuple.Create<IChartInfo, string>(chart, chart.ProductName);
                }

                if (chart.Update is ChartUpdate update &&
                    update.SellableChartRegionId == regionId)
                {
                    return Tuple.Create<IChartInfo, string>(update, chart.ProductName);
                }
            }

            throw new ChartPreparationException(null, null, $"Invalid sellable chart region id {regionId}");
        }

        /// <summary>
        /// Returns to the charts or marine dashboard view model through the navigation service, the
        /// same target the failed chart load uses.
        /// </summary>
        private void OnCancel()
        {
            m_navService.GoBackToType(typeof(ChartsViewModel), typeof(DeviceDashboard.MarineDashboardViewModel));
        }

        /// <summary>
        /// Uses the same mode precedence as the constructor. Each branch asks for EULA acceptance
        /// and returns without navigating if the user declines.
        /// </summary>
        private void OnContinue()
        {
            if (!string.IsNullOrWhiteSpace(m_sellableChartRegionId))
            {
                // Continue does nothing until the chart load has set both the chart and its
                // images.
                if (m_chart == null || m_images == null)
                {
                    return;
                }

                if (!m_eulaAgent.AcceptNewEulas(_chartEulas))
                {
                    return;
                }

                var request = new ChartUpdateWizardRequest
                {
                    Account = m_account,
                    Chart = m_chart,
                    ChartImages = m_images,
                    DoesAccountSupportsNMaps = AccountSupportsNMaps,
                    ChartName = m_chartName
                };

                var updateWizardViewModel = m_updateWizardFactory(request);

                m_navService.Navigate(updateWizardViewModel);
            }

            else if (m_swUpdateWizardRequest != null)
            {
                // Builds one Uri per software update from its EULA URL.
                IEnumerable<System.Uri> eulas = m_swUpdateWizardRequest.DeviceSwUpdateResponse.Updates.Select(x => new System.Uri(x.EulaUrl));

                if (!m_eulaAgent.AcceptNewEulas(eulas))
                {
                    return;
                }

                var updateWizardViewModel = m_swUpdateWizardFactory(m_swUpdateWizardRequest);

                m_navService.Navigate(updateWizardViewModel);
            }

            else if (m_subscriptionChart != null)
            {
                // A subscription chart with no EULAs skips the prompt; otherwise the user must
                // accept them before the wizard opens.
                if (m_subscriptionChart.Eulas.Length == 0 || m_eulaAgent.AcceptNewEulas(m_subscriptionChart.Eulas))
                {
                    var updateWizardViewModel = m_subscriptionUpdateWizardFactory(m_subscriptionChart);

                    m_navService.Navigate(updateWizardViewModel);
                }
            }
        }

        /// <summary>
        /// Failure type for chart preparation. Either code may be null; LoadChartAsync uses
        /// whichever is present to choose the message it shows.
        /// </summary>
        private class ChartPreparationException : Exception
        {
            public ChartPreparationException(CustomerAccountStatus? accountCode, RedemptionStatus? redeemCode, string message) : base(message)
            {
                AccountCode = accountCode;
                RedeemCode = redeemCode;
            }

            public CustomerAccountStatus? AccountCode { get; }
            public RedemptionStatus? RedeemCode { get; }
        }
    }
}

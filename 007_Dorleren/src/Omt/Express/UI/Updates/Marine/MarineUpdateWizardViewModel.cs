/*
 * Runs a marine update wizard with two steps: a storage selection step, then a downloading step.
 * The constructor picks the selection step from the request it was given, checking the chart
 * request, then the software request, then the subscription chart. Moving forward takes the
 * operation token from the selection step and builds the next step by key. The downloading step
 * either wraps the bulk software or subscription operation held by the selection step or falls
 * back to a chart install view model driven by that token. Finishing, aborting, failing and
 * navigating away each close out the work and return toward the marine dashboard or the charts
 * screen.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Ioc;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Operation;
using Dorleren.Omt.Express.Wizard;
using Operations;
using Operations.Marine;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Operation;
using GongSolutions.Wpf.DragDrop;
using Networking.Omt.Dto.DeviceSoftware;
using Networking.Omt.Dto.MarineSubscriptionService;
using NLog;
using Chart = Networking.Omt.Dto.MarineSubscriptionService.Chart;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class MarineUpdateWizardViewModel : PageWizardViewModelBase<ICompletable>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Step keys: InitSteps registers these and MoveNextWizardStep matches NextStepKey against
        /// the same strings, so both sides must use them unchanged.
        /// </summary>
        private const string StepSdSelection = "UpdateStepSdSelection";
        private const string StepSwRemovableStorageSelection = "UpdateStepSwRemovableStorageSelection";
        private const string StepSubscriptionSdSelection = "UpdateStepSubscriptionSdSelection";
        private const string StepDownloading = "UpdateStepDownloading";
        private const string StepNoComputerSpace = "UpdateStepNoComputerSpace";

        private const string BubbleSdCard = "UpdateBubbleSd";
        private const string BubbleDownloading = "UpdateBubbleDownloading";

        private readonly ChartUpdateWizardRequest m_chartRequest;
        private readonly MarineSwUpdateWizardRequest m_swRequest;
        private readonly Chart m_subscriptionChart;
        private readonly IAccount m_account;
        private readonly INavigationService m_navService;
        private readonly IMarineService m_marineService;
        private readonly Func<MarineSdCardSelectionRequest, MarineSdCardSelectionViewModel> m_sdSelectionVmFactory;
        private readonly Func<MarineSwRemovableStorageSelectionRequest, MarineSdCardSelectionViewModel> m_removableStorageSelectionVmFactory;
        private readonly Func<Chart, MarineSdCardSelectionViewModel> m_subscriptionSelectionVmFactory;
        private readonly Func<OperationToken, ChartInstallViewModel> m_chartInstallVmFactory;
        private readonly NoComputerSpaceViewModel m_noComputerSpaceVm;
        private readonly INotificationManager m_notifManager;
        /// <summary>
        /// Not readonly: it holds its default value until MoveNextWizardStep copies it from the
        /// selection step, and each service cancel call sends whatever value it holds at that
        /// moment.
        /// </summary>
        private OperationToken m_opToken;
        private readonly Func<Operations.Operation, Operation.GenericProgressViewModel, WizardOperationProgressViewModel> m_marineSoftwareUpdateProgressVmFactory;

        public MarineUpdateWizardViewModel(INavigationService navService,
            IMarineService marineService,
            INotificationManager notificationManager,
            Func<MarineSdCardSelectionRequest, MarineSdCardSelectionViewModel> sdSelectionVmFactory,
            Func<MarineSwRemovableStorageSelectionRequest, MarineSdCardSelectionViewModel> removableStorageSelectionVmFactory,
            Func<Chart, MarineSdCardSelectionViewModel> subscriptionSelectionVmFactory,
            Func<OperationToken, ChartInstallViewModel> chartInstallVmFactory,
            Func<Operations.Operation, Operation.GenericProgressViewModel, WizardOperationProgressViewModel> marineSoftwareUpdateProgressVmFactory,
            NoComputerSpaceViewModel noComputerSpaceVm,
            ChartUpdateWizardRequest chartRequest = null, 
            MarineSwUpdateWizardRequest swRequest = null,
            Chart subscriptionChart = null
            ) : base(navService, notificationManager)
        {
            // At least one request must be given; if more than one is given, InitSteps uses the
            // first non-null one in the order chart, software, subscription.
            if (chartRequest is null && swRequest is null && subscriptionChart is null)
                throw new ArgumentException("chartRequest, swRequest, and subscriptionChart can't all be null");
            // Requires at least one of the three selection factories; which one is later called
            // depends on the request InitSteps chose.
            if (sdSelectionVmFactory is null && removableStorageSelectionVmFactory is null && subscriptionSelectionVmFactory is null)
                throw new ArgumentException(
                    "MarineUpdateWizardViewModel must have an sdSelectionVmFactory, removableStorageSelectionVmFactory, or a subscriptionSelectionVmFactory");

            m_chartRequest = chartRequest;
            m_account = chartRequest?.Account;

            m_swRequest = swRequest;

            m_subscriptionChart = subscriptionChart;

            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_marineService = marineService ?? throw new ArgumentNullException(nameof(marineService));
            m_notifManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));

            m_sdSelectionVmFactory = sdSelectionVmFactory;
            m_subscriptionSelectionVmFactory = subscriptionSelectionVmFactory;
            m_removableStorageSelectionVmFactory = removableStorageSelectionVmFactory;
            m_chartInstallVmFactory = chartInstallVmFactory ?? throw new ArgumentNullException(nameof(chartInstallVmFactory));
            m_noComputerSpaceVm = noComputerSpaceVm ?? throw new ArgumentNullException(nameof(noComputerSpaceVm));
            // Left without a null check; it is only called when the selection step holds a bulk
            // software or subscription operation together with a progress view model.
            m_marineSoftwareUpdateProgressVmFactory = marineSoftwareUpdateProgressVmFactory;

            // Must run after the request fields are assigned, because InitSteps reads them to
            // choose the selection step.
            InitSteps();
        }

        public override bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Acts only when the base allows leaving; a refusal is returned unchanged and nothing
            // is canceled.
            var permission = base.OnNavigateAway(direction, args);
            if (permission)
            {
                // A progress step for either marine operation type is stopped through the
                // operation itself, and the service cancel is skipped. Every other step, including
                // selection and chart install, cancels the service operation by token.
                if (CurrentStep is WizardOperationProgressViewModel { Operation: MarineBulkSoftwareUpdateOperation or MarineChartSubscriptionUpdateOperation } marineSwUpdateProgressVm)
                {
                    marineSwUpdateProgressVm.Operation.Cancel();
                    return permission;
                }
                m_marineService.CancelOperation(new OperationsRequest(m_opToken));
            }

            return permission;

        }

        protected override void OnFinished()
        {
            // Returning to the dashboard comes first; the checks below then use CurrentStep to
            // decide whether anything more follows.
            m_navService.GoBackToType(NavigationArgs.NonUser, new[] { typeof(MarineDashboardViewModel) });

            // A finished subscription operation only adds a success banner with the marine setup
            // tag. A finished bulk software operation continues to the bulk software instructions
            // screen. A chart install step just returns to the dashboard.
            if (CurrentStep is WizardOperationProgressViewModel { Operation: MarineChartSubscriptionUpdateOperation })
            {
                m_notifManager.AddNotification(NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Success, Resources.InstallationComplete, MarineUtils.GetMarineSetupTag("0")));
                return;
            }

            if (CurrentStep is WizardOperationProgressViewModel)
            {
                m_navService.Navigate<MarineBulkSoftwareUpdateInstructionsViewModel>();
            }
        }

        protected override void OnAborted()
        {
            // Cancels by token whatever the current step is; this GoBackToType call omits
            // NavigationArgs.NonUser, unlike the finish and failure paths.
            m_marineService.CancelOperation(new OperationsRequest(m_opToken));
            m_navService.GoBackToType(new[] { typeof(MarineDashboardViewModel), typeof(ChartsViewModel) });
        }

        protected override void OnFailed(Exception exception)
        {
            // A failure on a marine operation progress step shows an install-failed banner and
            // leaves the wizard. This path skips the service cancel and the disk-space check
            // below.
            if (CurrentStep is WizardOperationProgressViewModel)
            {
                m_notifManager.AddNotification(NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.InstallFailed, MarineUtils.GetMarineSetupTag("0")));
                m_navService.GoBackToType(NavigationArgs.NonUser, new[] { typeof(MarineDashboardViewModel), typeof(ChartsViewModel) });
                return;
            }
            // Failures reaching this point come from a selection or chart install step, so the
            // service operation for the current token is canceled first.
            m_marineService.CancelOperation(new OperationsRequest(m_opToken));
            // A disk-space failure keeps the wizard open and swaps in the no-space screen with the
            // required free space copied over, instead of going back.
            if (exception is NotEnoughDiskSpaceException diskSpaceExc)
            {
                m_noComputerSpaceVm.RequiredFreeSpace = diskSpaceExc.RequiredFreeDiskSpace;
                SetNewStep(new KeyedStep(StepNoComputerSpace, m_noComputerSpaceVm));
            }
            else
            {
                // Uses the customer GUID as the banner tag when m_account is set, which only the
                // chart flow provides; the other flows use the marine setup tag.
                var bannerMsg = m_account != null
                    ? NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.ErrorDownloadingChart, m_account.CustomerGuid)
                    : NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.ErrorDownloadingChart, MarineUtils.GetMarineSetupTag("0"));
                m_notifManager.AddNotification(bannerMsg);
                m_navService.GoBackToType(NavigationArgs.NonUser, new[] { typeof(MarineDashboardViewModel), typeof(ChartsViewModel) });
            }
        }

        protected override string GetBubbleTitle(string bubbleKey)
        {
            // An unrecognised bubble key yields an empty title rather than an exception.
            return bubbleKey switch
            {
                BubbleSdCard => Resources.SDCard,
                BubbleDownloading => Resources.Downloading,
                _ => string.Empty,
            };
        }

        protected override void MoveNextWizardStep()
        {
            KeyedStep newStep = null;
            if (CurrentStep is MarineSdCardSelectionViewModel marineSdCardSelectionViewModel)
            {
                // The token is captured before the next step is built, so CreateDownloadingStep
                // and later cancel calls use the selection step's token.
                m_opToken = marineSdCardSelectionViewModel.OperationToken;
            }

            // A null NextStepKey means no steps remain, so the wizard finishes instead of setting
            // a step. A key not listed leaves newStep null, and that null is passed to SetNewStep.
            switch (NextStepKey)
            {
                case StepSdSelection:
                    newStep = CreateSdSelectionStep(NextStepKey);
                    break;
                case StepSwRemovableStorageSelection:
                    newStep = CreateRemovableStorageSelectionStep(NextStepKey);
                    break; 
                case StepSubscriptionSdSelection:
                    newStep = CreateSubscriptionSdSelectionStep(NextStepKey);
                    break;
                case StepDownloading:
                    newStep = CreateDownloadingStep(NextStepKey);
                    break;
                case null:
                    OnFinished();
                    return;
            }

            SetNewStep(newStep);
        }

        /// <summary>
        /// Adds exactly one selection step, chosen in the order chart request, software request,
        /// subscription chart. The downloading step always follows it, so each flow has two steps
        /// and the downloading step is last.
        /// </summary>
        private void InitSteps()
        {
            if (m_chartRequest != null)
            {
                AddStep(BubbleSdCard, StepSdSelection);
            }
            else if (m_swRequest != null)
            {
                AddStep(BubbleSdCard, StepSwRemovableStorageSelection);
            }
            else if (m_subscriptionChart != null)
            {
                AddStep(BubbleSdCard, StepSubscriptionSdSelection);
            }
            AddStep(BubbleDownloading, StepDownloading);
        }

        private KeyedStep CreateSdSelectionStep(string stepKey)
        {
            // m_chartRequest is non-null here because this step key is only added when a chart
            // request was given; its fields are copied into the selection request.
            var request = new MarineSdCardSelectionRequest
            {
                ChartImages = m_chartRequest.ChartImages, 
                Account = m_chartRequest.Account, 
                DoesAccountSupportsNMaps = m_chartRequest.DoesAccountSupportsNMaps, 
                Chart = m_chartRequest.Chart, 
                ChartName = m_chartRequest.ChartName
            };
            var vm = m_sdSelectionVmFactory(request);
            // The bubble index is treated as zero-based: index 0 shows as step 1, and TotalSteps
            // counts every registered step key, giving for example step 1 of 2.
            vm.StepNumber = GetBubbleIndex(stepKey) + 1;
            vm.TotalSteps = StepKeys.Count();

            return new KeyedStep(StepSdSelection, vm);
        }

        private KeyedStep CreateRemovableStorageSelectionStep(string stepKey)
        {
            // Only the device software update response is passed on; the request's XML device is
            // not used by this step.
            var request = new MarineSwRemovableStorageSelectionRequest
            {
                DeviceSwUpdateResponse = m_swRequest.DeviceSwUpdateResponse
            };
            var vm = m_removableStorageSelectionVmFactory(request);
            vm.StepNumber = GetBubbleIndex(stepKey) + 1;
            vm.TotalSteps = StepKeys.Count();

            return new KeyedStep(StepSwRemovableStorageSelection, vm);
        }

        private KeyedStep CreateSubscriptionSdSelectionStep(string stepKey)
        {
            // The subscription chart goes to the factory directly, with no wrapping request
            // object.
            var vm = m_subscriptionSelectionVmFactory(m_subscriptionChart);
            vm.StepNumber = GetBubbleIndex(stepKey) + 1;
            vm.TotalSteps = StepKeys.Count();

            return new KeyedStep(StepSubscriptionSdSelection, vm);
        }
        private KeyedStep CreateDownloadingStep(string stepKey)
        {
            // CurrentStep is still the selection step here. If it is not a
            // MarineSdCardSelectionViewModel, the cast gives null and the chart install path below
            // runs, which starts its service request with m_opToken as soon as the factory creates
            // it.
            var marineSelectionVm = CurrentStep as MarineSdCardSelectionViewModel;
            // The operation-wrapping path needs a progress view model and at least one of the two
            // operations; when both operations are set, the bulk software one is used.
            if (marineSelectionVm is ({ MarineBulkSoftwareUpdateOperation: not null } or { MarineChartSubscriptionUpdateOperation: not null }) and { GenericProgressViewModel: not null })
            {
                if (marineSelectionVm.MarineBulkSoftwareUpdateOperation is not null)
                {
                    var vm = m_marineSoftwareUpdateProgressVmFactory(marineSelectionVm.MarineBulkSoftwareUpdateOperation, marineSelectionVm.GenericProgressViewModel);
                    vm.StepNumber = GetBubbleIndex(stepKey) + 1;
                    vm.TotalSteps = StepKeys.Count();

                    return new KeyedStep(StepDownloading, vm);
                }
                else
                {
                    var vm = m_marineSoftwareUpdateProgressVmFactory(marineSelectionVm.MarineChartSubscriptionUpdateOperation, marineSelectionVm.GenericProgressViewModel);
                    vm.StepNumber = GetBubbleIndex(stepKey) + 1;
                    vm.TotalSteps = StepKeys.Count();
                    return new KeyedStep(StepDownloading, vm);
                }
            }
            else
            {
                // handle installing from a chart request 
                var vm = m_chartInstallVmFactory(m_opToken);
                vm.StepNumber = GetBubbleIndex(stepKey) + 1;
                vm.TotalSteps = StepKeys.Count();

                return new KeyedStep(StepDownloading, vm);
            }
        }
    }
}

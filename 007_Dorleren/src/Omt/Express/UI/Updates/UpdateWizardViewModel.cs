/*
 * Runs a device update wizard. It starts backup, software, safety camera, sync and map operations
 * up front and keeps their operation tokens, then picks each page one at a time from the result of
 * the page that just finished. The constructor calls InitStepsAsync, which starts the operations
 * and registers steps under progress bubbles. After that, MoveNextWizardStep reads the finished
 * page's key and calls a Handle method. That method fills an UpdateConfig and asks CreateStep to
 * build the next page from a keyed factory. Classic maps sit in a linked list of MapUpdateItem
 * nodes, and _currentMapUpdate marks the map in progress. The finish, abort and generic failure
 * paths cancel the tracked tokens and return to a dashboard.
 */
using Autofac;
using Autofac.Core.Lifetime;
using Autofac.Features.Indexed;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Express.UI.Updates.WebInstall;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Map.Computer;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Util.IO;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Page wizard whose pages are ICompletable&lt;UpdateData&gt;. When a page completes, its
    /// Result is what MoveNextWizardStep passes to the matching Handle method to choose the
    /// following page.
    /// </summary>
    public class UpdateWizardViewModel : PageWizardViewModelBase<ICompletable<UpdateData>>
    {
        /// <summary>
        /// Bubble keys group steps into progress bubbles. The key given to AddStep decides which
        /// bubble a step belongs to, and GetBubbleTitle turns each key into a localized title.
        /// </summary>
        private const string BubbleSoftware = "UpdateBubbleSoftware";

        private const string BubbleRestart = "UpdateBubbleRestart";

        private const string BubblePreparing = "UpdateBubblePreparing";

        private const string BubbleMap = "UpdateBubbleMap";

        /// <summary>
        /// Used as the bubble key for the AOEM install step, and mapped by GetBubbleTitle to the
        /// installing title.
        /// </summary>
        private const string BubbleAoemSoftwareInstall = "InstallAoemSoftware";

        /// <summary>
        /// Step where software is installed
        /// </summary>
        public const string StepSoftwareInstall = "UpdateStepSoftwareInstall";

        /// <summary>
        /// The restart step
        /// </summary>
        public const string StepRestart = "UpdateStepRestart";

        /// <summary>
        /// Step post restart that can only be done with the device connected
        /// </summary>
        public const string StepFinalizing = "UpdateStepFinalizing";

        /// <summary>
        /// Warning prompt for deleting activities step
        /// </summary>
        public const string StepActivityRemoval = "UpdateStepActivityRemoval";

        /// <summary>
        /// Step for checking prerequisites for map updates
        /// </summary>
        public const string StepPreparingMaps = "UpdateStepPreparingMap";

        /// <summary>
        /// Step to confirm installing to sd card
        /// </summary>
        public const string StepSdConfirmation = "UpdateStepSdConfirmation";

        /// <summary>
        /// Step to select locale to install for device
        /// </summary>
        public const string StepLocaleSelection = "UpdateStepLocaleSelection";

        /// <summary>
        /// Step to present the default interrogator step to the user, allowing them to change installation options
        /// </summary>
        public const string StepInterrogator = "UpdateStepInterrogator";

        /// <summary>
        /// Step to present the interrogation page for users where no options apply but they have the option to go back
        /// </summary>
        public const string StepInterrogatorNoOptions = "UpdateStepInterrogatorNoOptions";

        /// <summary>
        /// Step to present the interrogation retry page for users

        /// </summary>
        public const string StepInterrogatorRetry = "UpdateStepInterrogatorRetry";

        /// <summary>
        /// Step to present the map errors page for users that need to remove media.
        /// </summary>
        public const string StepInterrogatorRemoveMedia = "UpdateStepInterrogatorRemoveMedia";

        /// <summary>
        /// Step to selcted part number to install for interrogator path
        /// </summary>
        public const string StepRegionSelection = "UpdateStepRegionSelection";

        /// <summary>
        /// Step to show for web installed updates with a zalnodor map that does not properly interrogate
        /// </summary>
        public const string StepZalnodorSpace = "UpdateStepAoemSpace";

        /// <summary>
        /// Step for when the user needs to remove or insert SD card
        /// </summary>
        public const string StepSdAwait = "UpdateStepSdAwait";

        /// <summary>
        /// Step for installing preparing update software
        /// </summary>
        public const string StepPreparingSoftware = "UpdateStepPreparingSoftware";

        /// <summary>
        /// Step for installing a map
        /// </summary>
        public const string StepMapInstall = "UpdateStepMapInstall";

        /// <summary>
        /// Step for the install instructions
        /// </summary>
        public const string StepComputerOnlyInstall = "UpdateStepComputerOnlyInstall";

        /// <summary>
        /// Last software page for devices accepted by
        /// GenericUpdateCompleteViewModel.IsDeviceSupported. It is added as a step in
        /// InitSoftwareStepsAsync and reached from HandleSoftwareStep when no classic map is
        /// waiting.
        /// </summary>
        public const string StepAoemSoftwareInstall = "UpdateStepAoemSoftwareInstall";

        /// <summary>
        /// One page for all universal maps: it receives the whole list of universal maps in the
        /// config rather than one queue node at a time.
        /// </summary>
        public const string StepUniversalMapInstall = "UpdateStepUniversalMapInstall";

        /// <summary>
        /// Notification for map not found
        /// </summary>
        public const string InterrogatorNotifications = "Dorleren.Omt.Express.UI.Updates.UpdateWizardViewModel.InterrogatorNotifications";

        /// <summary>
        /// Notification for sd card messages
        /// </summary>
        public const string SdCardNotifications = "Dorleren.Omt.Express.UI.Updates.UpdateWizardViewModel.SdCardNotifications";

        private readonly INavigationService _navService;

        private readonly IClientDevice _device;

        private readonly UpdateWizardRequest _updateWizardRequest;

        /// <summary>
        /// Tokens for the backup, software, safety camera and sync operations started by
        /// InitSoftwareStepsAsync. Classic map tokens are kept on each MapUpdateItem instead. The
        /// list object never changes, but its contents grow during async setup.
        /// </summary>
        private readonly List<OperationToken> _tokens;

        private readonly IOperationService _operationService;

        private readonly IDlcService _dlcService;

        /// <summary>
        /// Keyed factory taken from the parent of the introduction scope. CreateStep looks up a
        /// step key here and calls the returned function with a filled UpdateConfig to build the
        /// page.
        /// </summary>
        private readonly IIndex<string, Func<UpdateConfig, ICompletable<UpdateData>>> _stepFactory;

        private readonly INotificationManager _notificationManager;

        private readonly IClientSyncHelper _syncHelper;

        private readonly ITaskBarInfo _taskBarInfo;

        private readonly DeviceDashboard.IUpdateChecker _updateChecker;

        /// <summary>
        /// Builds a separate map-only wizard. Only the retry branch of OnFailed calls it.
        /// </summary>
        private readonly Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> _mapWizardFactory;

        /// <summary>
        /// Copied from the request. It changes the map bubble title, the SD and interrogator
        /// routes, and whether the interrogator help banner is shown.
        /// </summary>
        private readonly bool _isWebInstall;

        /// <summary>
        /// May be null. When present, OnFailed navigates to it on NotEnoughSpaceException instead
        /// of opening the no-options step.
        /// </summary>
        private readonly Owned<WebInstallSpaceViewModel> _noSpaceViewModel;

        /// <summary>
        /// May be null. Offered after a generic failure on the map install page, and a true answer
        /// from ShowModal starts the map-only retry wizard.
        /// </summary>
        private readonly MessageViewModel _retryModal;

        /// <summary>
        /// Builds a new list on every read: the non-map tokens first, then the tokens of every
        /// classic map in the queue. While _currentMapUpdate is null (no classic maps, or maps
        /// deferred behind a restart), only _tokens are returned.
        /// </summary>
        private List<OperationToken> AllTokens
        {
            get
            {
                List<OperationToken> allTokens = new List<OperationToken>();

                if (_tokens != null)
                {
                    allTokens.AddRange(_tokens);
                }

                if (_currentMapUpdate != null)
                {
                    // List is the owning LinkedList, so this walks every map, not just the current
                    // node. For example, three queued maps with two tokens each add six tokens
                    // here.
                    IEnumerable<OperationToken> mapTokens = _currentMapUpdate.List.SelectMany(x => x.Tokens);
                    allTokens.AddRange(mapTokens);
                }

                return allTokens;
            }
        }

        /// <summary>
        /// This is the current map update item we are working on in the wizard. If this is not null there are more to come, once null we are done. 
        /// </summary>
        private LinkedListNode<MapUpdateItem> _currentMapUpdate;

        /// <summary>
        /// Head of the universal map queue. It holds at most the first universal map and is set
        /// only when no restart-required software runs first. HandleInitialStep checks it before
        /// the classic map queue.
        /// </summary>
        private LinkedListNode<Networking.Omt.Dto.UniversalMaps.UniversalMap> _currentUniversalMapUpdate;

        /// <summary>
        /// Maps held back because restart-required software must run first. It is set only when the
        /// rebuilt group has items, and HandleRestartStep reads it to resume map work after the
        /// restart.
        /// </summary>
        private UpdateGroup _unappliedUpdateGroup;

        /// <summary>
        /// SD-related prerequisite types. A match sends the interrogator route to SD handling:
        /// StepSdAwait from the interrogator page, StepInterrogator for other devices, or
        /// StepZalnodorSpace for auto-OEM devices.
        /// </summary>
        private readonly List<PrerequisiteType> _sdPrereqs = new List<PrerequisiteType>
            {
                PrerequisiteType.ConfirmSd, PrerequisiteType.InsertSd,
                PrerequisiteType.InvalidSdSize
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateWizardViewModel"/> class. 
        /// <remarks>
        /// If uncombined update group contains mixed items, the maps update group will require the software to have already been updated
        /// __Eg__: Firmware update plus map updates where software version is only available in combined update.
        /// </remarks>
        /// </summary>
        public UpdateWizardViewModel(
            UpdateWizardRequest request,
            INavigationService navService,
            IOperationService opService,
            IDlcService dlcService,
            ILifetimeScope introScope,
            INotificationManager notifManager,
            IClientSyncHelper syncHelper,
            ITaskBarInfo taskBarInfo,
            DeviceDashboard.IUpdateChecker updateChecker,
            Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> mapWizardFactory)
            : base(navService, notifManager)
        {
            // Both checks run before any field is set. Every Init method and most handlers read
            // UpdateGroup without a null check.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (request.UpdateGroup == null)
            {
                throw new ArgumentException("UpdateGroup can not be null");
            }

            _updateWizardRequest = request;
            // Same object as request.Device. OnFinished reads device data through both names.
            _device = request.Device;
            _isWebInstall = request.IsWebInstall;
            _navService = navService ?? throw new ArgumentNullException(nameof(navService));
            _operationService = opService ?? throw new ArgumentNullException(nameof(opService));
            _dlcService = dlcService ?? throw new ArgumentNullException(nameof(dlcService));
            // The factory is resolved from the parent of the given scope, not from introScope
            // itself. The cast throws InvalidCastException if introScope is not a LifetimeScope.
            _stepFactory = ((LifetimeScope)introScope).ParentLifetimeScope.Resolve<IIndex<string, Func<UpdateConfig, ICompletable<UpdateData>>>>();
            _notificationManager = notifManager ?? throw new ArgumentNullException(nameof(notifManager));
            _syncHelper = syncHelper ?? throw new ArgumentNullException(nameof(syncHelper));
            _taskBarInfo = taskBarInfo ?? throw new ArgumentNullException(nameof(taskBarInfo));
            _updateChecker = updateChecker ?? throw new ArgumentNullException(nameof(updateChecker));
            // Not null-checked, unlike the services above. Only the retry branch of OnFailed uses
            // it.
            _mapWizardFactory = mapWizardFactory;
            // Both request pages may be null; OnFailed checks each one before use.
            _noSpaceViewModel = request.NoSpaceViewModel;
            _retryModal = request.RetryModal;

            _tokens = new List<OperationToken>();
            // The returned task is not awaited, so the constructor returns before any software,
            // sync or map operations have started. Steps and tokens fill in while the first await
            // inside runs. An exception thrown during setup is logged and handled as a wizard
            // failure, once the caller has shown the wizard, instead of reaching the caller.
            InitStepsAsync();
        }

        /// <summary>
        /// Navigate away
        /// </summary>
        /// <param name="direction">Navigation direction </param>
        /// <param name="args">navigation args</param>
        /// <returns>True on navigate away</returns>
        public override bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // The base class decides first, then the current page if it implements INavigateAware.
            // Operations are cancelled only when both allow leaving; if either refuses, the wizard
            // stays and the operations keep running.
            if (base.OnNavigateAway(direction, args))
            {
                INavigateAware navStep = this.CurrentStep as INavigateAware;

                // Check step navigation
                if (navStep == null || navStep.OnNavigateAway(direction, args))
                {
                    // Leaving by navigation cancels every tracked token, including the tokens of
                    // maps not yet reached in the queue.
                    this.FinalizeOperations();
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Handle successful completion
        /// </summary>
        protected override void OnFinished()
        {
            NotificationBanner notif;
            var showMapNotice = false;

            // Primary firmware on a non-AOEM device gives an automotive success banner plus a
            // later modal, or an info banner for other market segments. Every other update gets a
            // success banner, worded as a download for auto-OEM capable devices.
            if (_updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsPrimaryFirmware) && !_updateWizardRequest.Device.Capabilities.IsAoem)
            {
                if (_updateWizardRequest.Device.Capabilities.MarketSegment == Networking.Omt.Dto.UnitService.MarketSegment.Automotive)
                {
                    showMapNotice = true;
                    notif = NotificationBanner.CreateDeviceNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Success,
                        Resources.DownloadComplete,
                        _device.UnitId,
                        null);
                }
                else
                {
                    notif = NotificationBanner.CreateDeviceNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Info,
                        Resources.CompleteUpdateBanner,
                        _device.UnitId,
                        null);
                }
            }
            else
            {
                // Devices with auto OEM updates only download here, so the banner reports a
                // finished download rather than finished updates.
                string description = _device.Capabilities.SupportsAutoOemUpdates ? Resources.DownloadComplete : Resources.UpdatesComplete;
                notif = NotificationBanner.CreateDeviceNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Success,
                    description,
                    _device.UnitId,
                    null);
            }

            _notificationManager.AddNotification(notif);
            _taskBarInfo.ShowSuccess();

            // Cancel requests go out for every token even on success. The update check cache for
            // this unit is then cleared.
            this.FinalizeOperations();
            _updateChecker.ClearCache(_device.UnitId);
            // The modals below are shown only after this navigation back to whichever dashboard
            // type is found.
            _navService.GoBackToType(NavigationArgs.NonUser, typeof(DeviceDashboardViewModel), typeof(MarineDashboardViewModel));

            // The auto-OEM modal takes precedence. If a device both supports auto OEM updates and
            // set showMapNotice, it gets only the ready-to-install instructions.
            if (_device.Capabilities.SupportsAutoOemUpdates)
            {
                var downloadCompleteModal = MessageViewModel.CreateSingleOptionMessage(
                    Resources.ReadyToInstall,
                    Resources.AoemCompleteInstallInstructionsPC,
                    Resources.OkButton);
                _navService.ShowModal(downloadCompleteModal, true, ModalType.Generic);
            }
            else if (showMapNotice)
            {
                var updateCompleteModal = MessageViewModel.CreateSingleOptionMessage(
                    Resources.FirmwareUpdate,
                    Resources.CompleteVariaUpdateBanner,
                    Resources.OkButton);
                _navService.ShowModal(updateCompleteModal, true, ModalType.Generic);
            }
        }

        /// <summary>
        /// User abort: cancels all tokens and goes back to the dashboards or the details page, with
        /// no banner and no task bar change.
        /// </summary>
        protected override void OnAborted()
        {
            this.FinalizeOperations();
            _navService.GoBackToType(typeof(DeviceDashboardViewModel), typeof(MarineDashboardViewModel), typeof(DetailsViewModel));
        }

        /// <summary>
        /// Recovery depends on the exception type. A disk space shortfall opens the retry page with
        /// the needed size. A space shortfall opens the no-space page or the no-options step. A
        /// service error shows a help banner. Anything else cancels operations and either offers a
        /// map retry or reports failure. Only that last branch calls FinalizeOperations directly.
        /// </summary>
        protected override void OnFailed(Exception e)
        {
            if (e is NotEnoughDiskSpaceException partialSpaceException)
            {
                // AllTokens hands the retry page every token, including those of maps still
                // waiting in the queue.
                var config = new UpdateConfig
                {
                    Tokens = this.AllTokens
                };

                Logger.Info(partialSpaceException.Message);
                // The required size comes from the exception and is also copied onto the retry
                // page below.
                config.TotalRequiredSpace = partialSpaceException.RequiredFreeDiskSpace;

                NotificationBanner notif = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Warning,
                    Resources.NotificationWeNeedYourHelpMap,
                    InterrogatorNotifications);
                _notificationManager.AddNotification(notif);

                // CreateStep reads _currentMapUpdate, so IsMultipleMaps and IsFinalMap describe
                // the map that was in progress when the failure arrived.
                var step = CreateStep(StepInterrogatorRetry, config);
                // An as-cast. If the factory returns some other page type, the page still opens
                // but without the required free space.
                var retry = step.Step as InterrogatorRetryViewModel;

                // pass the required free space on to the retry page
                if (retry != null)
                {
                    retry.RequiredFreeSpace = config.TotalRequiredSpace;
                }

                this.SetNewStep(step);
            }
            else if (e is NotEnoughSpaceException enoughSpaceException)
            {
                // Only use recommendation path for web install
                Logger.Info(enoughSpaceException.Message);
                // The recommendation page replaces the wizard's own step only when the request
                // supplied one.
                if (_noSpaceViewModel != null)
                {
                    _navService.Navigate(_noSpaceViewModel);
                }
                else
                {
                    var config = new UpdateConfig
                    {
                        Tokens = this.AllTokens
                    };
                    var step = CreateStep(StepInterrogatorNoOptions, config);
                    this.SetNewStep(step);
                }
            }
            else if (e is ServiceException)
            {
                this.ShowFaqBanner();
            }
            else
            {
                FinalizeOperations();

                // Bottom out modal navigation
                var currentStep = CurrentKeyedStep?.Key;
                // Evaluated left to right. The modal appears only for a failure on the map install
                // page with a retry modal supplied, and the retry runs only when ShowModal returns
                // true.
                if (currentStep?.Equals(StepMapInstall) == true && 
                    _retryModal != null && 
                    _navService.ShowModal(_retryModal, true, ModalType.Generic))
                {
                    // The failed wizard is popped before the retry wizard is pushed.
                    _navService.GoBack();

                    // Retry update
                    UpdateGroup groupWithoutSoftware = UpdateGroup.CreateUpdateGroup(
                        mapItems: _updateWizardRequest.UpdateGroup.Maps,
                        universalMaps: _updateWizardRequest.UpdateGroup.UniversalMaps);
                    // The new request reuses the same device, no-space page and retry modal, so a
                    // second map failure can offer the retry again.
                    UpdateWizardRequest requestWithoutSoftware = UpdateWizardRequest.CreateExternalMapUpdateWizardRequest(_device, groupWithoutSoftware, _noSpaceViewModel, _retryModal);

                    var wizardView = _mapWizardFactory(requestWithoutSoftware);
                    _navService.Navigate(wizardView);
                }
                else
                {
                    // Plain failure: an error banner, an error on the task bar, and a return to
                    // the dashboard.
                    NotificationBanner notif = NotificationBanner.CreateDeviceNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Error,
                        Resources.InstallFailed,
                        _device.UnitId,
                        null);
                    _notificationManager.AddNotification(notif);
                    _taskBarInfo.ShowError();

                    _navService.GoBackToType(NavigationArgs.NonUser, typeof(DeviceDashboardViewModel), typeof(MarineDashboardViewModel));
                }
            }
        }

        /// <summary>
        /// Unknown keys give an empty title. The software and restart bubbles switch to download
        /// and install-in-vehicle wording when the device supports auto OEM updates.
        /// </summary>
        protected override string GetBubbleTitle(string bubbleKey)
        {
            switch (bubbleKey)
            {
                case BubbleSoftware:
                    if (!_device.Capabilities.SupportsAutoOemUpdates)
                    {
                        return Resources.WizardSoftware;
                    }

                    return Resources.SoftwareDownload;
                case BubbleRestart:
                    if (!_device.Capabilities.SupportsAutoOemUpdates)
                    {
                        return Resources.WizardRestart;
                    }

                    return Resources.InstallInVehicle;
                case BubblePreparing:
                    return Resources.WizardPreparing;
                case StepFinalizing:
                    return Resources.WizardFinalizing;
                // A web install takes the installing title before the auto-OEM download title is
                // considered.
                case BubbleMap:
                    // show installing if new interrogation dialog
                    if (_isWebInstall)
                    {
                        return Resources.WizardInstalling;
                    }

                    if (_device.Capabilities.SupportsAutoOemUpdates)
                    {
                        return Resources.MapDownload;
                    }

                    return Resources.WizardMaps;
                case BubbleAoemSoftwareInstall:
                    return Resources.WizardInstalling;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Chooses the next step from the key of the step that just finished. A null key means no
        /// step has run yet. A null next step (for example after StepZalnodorSpace or an unknown
        /// key) is passed to SetNewStep, which the base class treats as the end of the wizard.
        /// </summary>
        protected override void MoveNextWizardStep()
        {
            // Most handlers receive the finished page's Result; the restart and preparing software
            // handlers ignore it.
            UpdateStep nextStep = null;
            switch (CurrentKeyedStep?.Key)
            {
                case StepSoftwareInstall:
                    nextStep = this.HandleSoftwareStep(this.CurrentStep.Result);
                    break;
                case StepRestart:
                    nextStep = this.HandleRestartStep();
                    break;
                case StepActivityRemoval:
                    nextStep = this.HandleDeleteActivitiesStep(this.CurrentStep.Result);
                    break;
                case StepFinalizing:
                    nextStep = this.HandleFinalizingStep(this.CurrentStep.Result);
                    break;
                case StepPreparingMaps:
                    nextStep = this.HandlePreparingMapsStep(this.CurrentStep.Result);
                    break;
                case StepComputerOnlyInstall:
                    nextStep = this.HandleStepComputerOnlyInstall(this.CurrentStep.Result);
                    break;
                case StepSdConfirmation:
                    nextStep = this.HandleSdConfirmationStep(this.CurrentStep.Result);
                    break;
                case StepLocaleSelection:
                    nextStep = this.HandleLocaleStep(this.CurrentStep.Result);
                    break;
                case StepPreparingSoftware:
                    nextStep = this.HandlePreparingSoftwareStep();
                    break;
                case StepInterrogator:
                    nextStep = this.HandleInterrogatorStep(this.CurrentStep.Result);
                    break;
                case StepRegionSelection:
                    nextStep = this.HandleRegionSelectionStep(this.CurrentStep.Result);
                    break;
                case StepSdAwait:
                    nextStep = this.HandleSdSelection(this.CurrentStep.Result);
                    break;
                case StepMapInstall:
                    nextStep = this.HandleMapStep(this.CurrentStep.Result);
                    break;
                case StepUniversalMapInstall:
                    nextStep = this.HandleUniversalMapStep(this.CurrentStep.Result);
                    break;
                // This page has no follow-up, so nextStep stays null.
                case StepZalnodorSpace:
                    break;
                case null:
                    nextStep = this.HandleInitialStep();
                    break;
                default:
                    break;
            }

            this.SetNewStep(nextStep);
        }

        /// <summary>
        /// Order matters. Software and sync operations are started first because InitMapSteps reads
        /// _tokens for map and backup operation types. Then exactly one of the universal or classic
        /// map setups runs, chosen by the device's optional map support.
        /// </summary>
        private async Task InitStepsAsync()
        {
            try
            {
            await this.InitSoftwareStepsAsync();

            if (this._device.SupportsOptionalMaps)
            {
                this.InitUniversalMapSteps();
            }
            else
            {
                this.InitMapSteps();
            }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Update wizard setup failed");
                // Without the yield, a failure thrown before the first real await would run
                // OnFailed inside the constructor call.
                await Task.Yield();
                this.OnFailed(e);
            }
        }

        /// <summary>
        /// Skips software steps if software is in update group.
        /// </summary>
        private async Task InitSoftwareStepsAsync()
        {
            // hidePreparing is true when maps of either kind follow or a restart is needed. In
            // that case the preparing page sits in the software bubble and the install step is
            // inserted right after it. Otherwise preparing and install get separate bubbles.
            var softwares = _updateWizardRequest.UpdateGroup.Softwares;
            var cams = _updateWizardRequest.UpdateGroup.SafetyCameraUpdates;
            var hidePreparing = _updateWizardRequest.UpdateGroup.Maps.Any() || _updateWizardRequest.UpdateGroup.UniversalMaps.Any() || softwares.Any(x => x.IsRestartRequired);
            if (softwares.Any() || cams.Any())
            {
                // A backup is started only when software or safety cameras are updated. An Empty
                // token means no backup was started, and it is not tracked.
                var backup = UpdateWizardHelpers.BackupDevice(_device, _operationService);
                if (backup != OperationToken.Empty)
                {
                    _tokens.Add(backup);
                }

                {
                    AddStep(hidePreparing ? BubbleSoftware : BubblePreparing, StepPreparingSoftware);
                }
            }

            if (cams.Any())
            {
                // Regions from all safety camera updates are flattened into one DLC request, so
                // one token covers every camera update.
                var regions = cams.SelectMany(x => x.RegionUpdates);
                var req = new InstallDlcRequest
                {
                    AllowInternal = true,
                    Device = _device.Device,
                    SafetyCameraRegions = regions.ToList(),
                    Locale = LocaleHelper.GetDorlerenLocale()
                };
                // The DLC request allows internal install and carries the locale from
                // LocaleHelper.GetDorlerenLocale.
                var response = _dlcService.StartDlcInstall(req);
                _tokens.Add(response.Token);
            }

            // The helper starts the selected software and the group's reinstalls together and
            // returns zero or more tokens.
            _tokens.AddRange(UpdateWizardHelpers.UpdateSoftwares(_device, _operationService, softwares, _updateWizardRequest.UpdateGroup.Reinstalls));

            // Connect IQ apps are passed on the sync request, so any sync or app item starts one
            // sync. This await is the only one in setup, so all earlier operations start during
            // the constructor call.
            if (_updateWizardRequest.UpdateGroup.Syncs.Any() || _updateWizardRequest.UpdateGroup.IqApps.Any())
            {
                var req = new ClientSyncRequest
                {
                    Device = _device,
                    IsAutomatic = false,
                    IqItems = _updateWizardRequest.UpdateGroup.IqApps.ToList()
                };
                _tokens.AddRange(await _syncHelper.StartSyncAsync(req));
            }

            // The install step is added only when some tracked token is a software type according
            // to OperationUtilities.IsSoftware. A group with only syncs may therefore have no
            // software install page.
            if (_tokens.Any(x => OperationUtilities.IsSoftware(x.Type)))
            {
                if (hidePreparing)
                {
                    this.AddStepAfter(StepPreparingSoftware, StepSoftwareInstall);
                }
                else
                {
                    this.AddStep(BubbleSoftware, StepSoftwareInstall);
                }
            }

            // Restart-required software adds a restart bubble after the software bubble;
            // HandleRestartStep decides what follows it.
            if (softwares.Any(x => x.IsRestartRequired))
            {
                this.AddStep(BubbleRestart, StepRestart);
            }

            // AOEM-capable devices get an extra installing bubble after software and restart.
            if (GenericUpdateCompleteViewModel.IsDeviceSupported(this._device))
            {
                this.AddStep(BubbleAoemSoftwareInstall, StepAoemSoftwareInstall);
            }
        }

        /// <summary>
        /// Builds the classic map queue and the map bubbles. Operations are started here only when
        /// no restart-required software is present; otherwise the maps are kept in
        /// _unappliedUpdateGroup for after the restart.
        /// </summary>
        private void InitMapSteps()
        {
            // True only when _tokens already holds both a device map operation and an automotive
            // backup and the device should back up automatically. The first device map request
            // then gets the backup path.
            bool backupFirstMap = _tokens.Any(x => x.Type == OperationType.DeviceMapUpdate) &&
                                  _tokens.Any(x => x.Type == OperationType.BackupAutomotive) && 
                                  _device.ShouldAutomaticallyBackup();
            var bubbleTitleKeys = new List<string>();

            // With restart-required software the maps cannot start yet. They are copied into a
            // deferred group, and the loop below adds their bubble steps without starting any
            // operation.
            if (_updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired))
            {
                // Since we can't assume software is applied at the moment the update group is created we can only pass 
                // in maps. Only create an unapplied group if we are doing a multigroup update.
                var group = UpdateGroup.CreateUpdateGroup(
                    mapItems: _updateWizardRequest.UpdateGroup.Maps,
                    reinstalls: _updateWizardRequest.UpdateGroup.Reinstalls,
                    rejectedMaps: _updateWizardRequest.UpdateGroup.RejectedMaps);
                if (group.Count > 0)
                {
                    _unappliedUpdateGroup = group;
                }
            }

            var mapQueue = new LinkedList<MapUpdateItem>();
            // Every map adds bubble keys, even when deferred. Only the first map gets
            // StepPreparingMaps in its own preparing bubble, and all later keys gather into one
            // map bubble. For two maps: a preparing bubble with StepPreparingMaps, then a map
            // bubble with StepMapInstall, StepPreparingMaps, StepMapInstall.
            foreach (var map in _updateWizardRequest.UpdateGroup.Maps)
            {
                if (!_updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired))
                {
                    var item = new MapUpdateItem();
                    // A map can target the device, the computer, or both. Each target starts its
                    // own operation and adds its token to the same queue item.
                    if (map.InstallOptions.HasFlag(InstallationOptions.Device))
                    {
                        var req = new UpdateMapRequest
                        {
                            MapUpdate = map.MapUpdate.DeviceMapUpdate,
                            Device = _device.Device,
                            AllowInternalInstall = !_updateWizardRequest.IsWebInstall,                        
                        };

                        // A region change sends the request's override part number instead of the
                        // one the update would pick.
                        if (_updateWizardRequest.IsChangeRegion) 
                        {
                            req.PartNumber = _updateWizardRequest.PartNumberOverride;
                        }

                        // Only the first device map gets a backup path, made of the device's
                        // current backup path and a dated folder from BackupUtil.
                        if (backupFirstMap)
                        {
                            string backupPath = BackupUtil.GetCurrentBackupPath(_device);
                            req.AutomotiveBackupPath = PathUtil.SafeCombine(backupPath, BackupUtil.GetBackupDateFolder());
                            backupFirstMap = false; // only set backup path once, future maps are on top of previous maps
                        }

                        var response = _operationService.StartMapUpdate(req);
                        item.Tokens.Add(response.Token);
                        item.Update = map.MapUpdate;
                    }

                    if (map.InstallOptions.HasFlag(InstallationOptions.Computer))
                    {
                        var req = new UpdateComputerMapRequest
                        {
                            Update = map.MapUpdate.ComputerMapUpdate,
                            Device = _device.Device
                        };

                        var response = _operationService.StartComputerMapUpdate(req);
                        item.Tokens.Add(response.Token);
                        item.Update = map.MapUpdate;
                        item.BaseCampPath = map.BaseCampPath;
                    }

                    // Computer-only when the detailed update has no device part.
                    // GetPreparingMapKey then sends this item to StepComputerOnlyInstall.
                    item.IsComputerOnlyInstall = map.MapUpdate.DeviceMapUpdate == null;

                    mapQueue.AddLast(item);
                }
                if (bubbleTitleKeys.Any())
                {
                    bubbleTitleKeys.Add(StepPreparingMaps);
                }
                else
                {
                    this.AddStep(BubblePreparing, StepPreparingMaps);
                }

                bubbleTitleKeys.Add(StepMapInstall);
            }
            
            if (bubbleTitleKeys.Any())
            {
                this.AddStep(BubbleMap, bubbleTitleKeys.ToArray());
            }

            // Deferred maps leave _currentMapUpdate null, so map pages are reached only through
            // _unappliedUpdateGroup after the restart. An empty queue also leaves it null.
            if (!_updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired))
            {
                _currentMapUpdate = mapQueue.First;
            }
        }

        /// <summary>
        /// Universal maps get a single install step. Only the first universal map is queued,
        /// because the install page receives the whole list of universal maps at once.
        /// </summary>
        private void InitUniversalMapSteps()
        {
            var bubbleTitleKeys = new List<string>();

            var mapQueue = new LinkedList<Networking.Omt.Dto.UniversalMaps.UniversalMap>();
            if (_updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired))
            {
                // Since we can't assume software is applied at the moment the update group is created we can only pass 
                // in maps. Only create an unapplied group if we are doing a multigroup update.
                var group = UpdateGroup.CreateUpdateGroup(
                    universalMaps: _updateWizardRequest.UpdateGroup.UniversalMaps);
                if (group.Count > 0)
                {
                    _unappliedUpdateGroup = group;
                }
            }

            if (_updateWizardRequest.UpdateGroup.UniversalMaps.Any())
            {
                if (!_updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired))
                {
                    mapQueue.AddLast(_updateWizardRequest.UpdateGroup.UniversalMaps.FirstOrDefault());
                }

                bubbleTitleKeys.Add(StepUniversalMapInstall);
            }

            if (bubbleTitleKeys.Any())
            {
                this.AddStep(BubbleMap, bubbleTitleKeys.ToArray());
                // Bubbles are shown only when more than one step is registered. For example, a
                // lone universal map install hides them, while software plus maps shows them.
                AreBubblesVisible = StepsRemaining > 1;
            }

            if (!_updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired))
            {
                // Left null when restart-required software runs first, so HandleInitialStep skips
                // straight to software.
                _currentUniversalMapUpdate = mapQueue.First;
            }
        }

        /// <summary>
        /// Picks the first page in priority order: required software, other software, universal
        /// maps, then classic maps. A null result ends the wizard at once when nothing was queued.
        /// </summary>
        private UpdateStep HandleInitialStep()
        {
            var config = new UpdateConfig();

            // Required software opens the preparing page with the non-map tokens and no list of
            // updates, and only notes whether a restart follows.
            if (_tokens.Any(x => x.Type == OperationType.RequiredSoftwareUpdate || x.Type == OperationType.RequiredSoftwareUpdate))
            {
                config.RestartRequired = _updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired);
                config.Tokens = _tokens;
                return this.CreateStep(StepPreparingSoftware, config);
            }

            if (this._tokens.Any(x => OperationUtilities.IsSoftware(x.Type)))
            {
                config.Tokens = this._tokens;
                config.Updates = this.GetSoftwareAndSafetyCamUpdates();
                config.RestartRequired = _updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired);
                // The preparing page is used unless the group contains both classic and universal
                // maps; only with both present does the wizard go straight to the install page.
                if (!_updateWizardRequest.UpdateGroup.Maps.Any() || !_updateWizardRequest.UpdateGroup.UniversalMaps.Any())
                {
                    return this.CreateStep(StepPreparingSoftware, config);
                }
                else
                {
                    return this.CreateStep(StepSoftwareInstall, config);
                }
            }

            if (this._currentUniversalMapUpdate != null)
            {
                config.Tokens = this._tokens;
                // The universal install page gets every universal map from the request, not just
                // the queued first one.
                config.UniversalMapUpdates = _updateWizardRequest.UpdateGroup.UniversalMaps;
                return this.CreateStep(StepUniversalMapInstall, config);
            }

            if (_currentMapUpdate != null)
            {
                // The preparing maps page watches the first map item's own tokens, not _tokens.
                config.Tokens = _currentMapUpdate.Value.Tokens;
                config.Updates = GetCurrentMapUpdates();
                return this.CreateStep(StepPreparingMaps, config);
            }

            return null;
        }

        private UpdateStep HandlePreparingSoftwareStep()
        {
            return this.PrepareSoftwareStep();
        }

        /// <summary>
        /// A restart or activity-delete status comes first. Otherwise the next classic map follows,
        /// then the AOEM install page for supported devices; if none of these apply, the wizard
        /// ends.
        /// </summary>
        private UpdateStep HandleSoftwareStep(UpdateData data)
        {
            var softwareStatusStep = this.GetNextStepFromSoftwareStatus(data);
            if (softwareStatusStep != null)
            {
                return softwareStatusStep;
            }

            if (_currentMapUpdate != null)
            {
                var config = new UpdateConfig
                {
                    Tokens = _currentMapUpdate.Value.Tokens,
                    Updates = this.GetCurrentMapUpdates()
                };
                return this.CreateStep(StepPreparingMaps, config);
            }

            if (GenericUpdateCompleteViewModel.IsDeviceSupported(this._device))
            {
                var config = new UpdateConfig
                {
                    Tokens = this._tokens
                };
                return this.CreateStep(StepAoemSoftwareInstall, config);
            }

            return null;
        }

        /// <summary>
        /// Runs after the user has restarted the device. It resumes the required software
        /// operation, then moves to deferred universal maps, deferred classic maps, queued maps, or
        /// the finalizing page, in that order.
        /// </summary>
        private UpdateStep HandleRestartStep()
        {
            // Only the first required software token is told the device restarted; other tokens
            // are passed on unchanged.
            if (_tokens.Any(x => x.Type == OperationType.RequiredSoftwareUpdate))
            {
                var req =
                  ContinueUpdateImportantSoftwareRequest.CreateDeviceRestartedRequest(_tokens.First(x => x.Type == OperationType.RequiredSoftwareUpdate));
                _operationService.ContinueImportantSoftwareUpdate(req);
            }

            var config = new UpdateConfig
            {
                Tokens = this._tokens
            };

            // Deferred universal maps take precedence over deferred classic maps.
            if (_unappliedUpdateGroup != null && _unappliedUpdateGroup.UniversalMaps.Any())
            {
                config.UniversalMapUpdates = _unappliedUpdateGroup.UniversalMaps;
                return this.CreateStep(StepUniversalMapInstall, config);
            }

            // Go to maps if there are any skipped on the first pass due to the software pass
            if (_unappliedUpdateGroup != null)
            {
                // The deferred group goes to the preparing page inside the config, since no map
                // queue exists on this path.
                config.UnappliedUpdateGroup = _unappliedUpdateGroup;
                return CreateStep(StepPreparingMaps, config);
            }

            // Go to maps if they were in the group and continue normally
            if (_currentMapUpdate != null)
            {
                config.Tokens = _currentMapUpdate.Value.Tokens;
                config.Updates = GetCurrentMapUpdates();
                return this.CreateStep(StepPreparingMaps, config);
            }

            // Otherwise go to this step were we have to wait for the user to continue using their device
            return this.CreateStep(StepFinalizing, config);
        }

        /// <summary>
        /// The user confirmed on the activity removal page. The operation named in the page's
        /// result is continued, and the install page opens again with all software and safety
        /// camera updates.
        /// </summary>
        private UpdateStep HandleDeleteActivitiesStep(UpdateData data)
        {
            var req =
                ContinueUpdateImportantSoftwareRequest.CreateDeleteActivitiesRequest(data.OperationToken);
            this._operationService.ContinueImportantSoftwareUpdate(req);

            var config = new UpdateConfig
            {
                Tokens = this._tokens,
                Updates = GetSoftwareAndSafetyCamUpdates(),
                RestartRequired = _updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired)
            };

            return this.CreateStep(StepSoftwareInstall, config);
        }

        /// <summary>
        /// This step allows the user to leave the wizard after reboot and keep using the device.
        /// They can then return the wizard once they are done and continue the update process.
        /// </summary>
        /// <param name="data">Last status of operation</param>
        /// <returns>Next step</returns>
        private UpdateStep HandleFinalizingStep(UpdateData data)
        {
            // An incomplete status may still need a restart or activity page. A complete status
            // with a real token reopens the software install page through PrepareSoftwareStep.
            // Otherwise pending maps follow, or the wizard ends.
            if (data.UpdateSoftwareStatus != UpdateSoftwareStatus.Complete)
            {
                var softwareStatusStep = this.GetNextStepFromSoftwareStatus(data);
                if (softwareStatusStep != null)
                {
                    return softwareStatusStep;
                }
            }
            else if (data.OperationToken != OperationToken.Empty)
            {
                return this.PrepareSoftwareStep();
            }

            if (_currentMapUpdate != null)
            {
                var config = new UpdateConfig()
                {
                    Tokens = _currentMapUpdate.Value.Tokens,
                    Updates = this.GetCurrentMapUpdates()
                };
                return this.CreateStep(StepPreparingMaps, config);
            }

            return null;
        }
        
        /// <summary>
        /// Routes a map's prerequisites. No prerequisites go straight to install. ConfirmSd asks
        /// about SD first and Locale_Prompt picks a locale. A web install that only needs an SD
        /// card inserted or resized waits for the card. Everything else goes through
        /// PrepareInterrogatorStep.
        /// </summary>
        private UpdateStep HandlePreparingMapsStep(UpdateData data)
        {
            // Set the same prerequisite on the detailed map update
            _currentMapUpdate.Value.Prerequisites = data.Prerequisites;

            var config = new UpdateConfig();

            // Both null and empty prerequisite lists mean nothing blocks the install.
            if (data.Prerequisites == null || !data.Prerequisites.Any())
            {
                return this.PrepareMapInstallStep();
            }

            // ConfirmSd comes before Locale_Prompt, so when both are present SD
            // confirmation is asked first. The locale is handled after confirmation by
            // HandleSdConfirmationStep.
            if (data.Prerequisites.Any(x => x.PrerequisiteType == PrerequisiteType.ConfirmSd))
            {
                config.Updates = new[] { _currentMapUpdate.Value.Update.DeviceMapUpdate };
                config.Prerequisites = data.Prerequisites;
                config.PartNumber = data.SelectedPartNumber;
                config.IsOnlyOption = _isWebInstall;
                return this.CreateStep(StepSdConfirmation, config);
            }
            else if (data.Prerequisites.Any(x => x.PrerequisiteType == PrerequisiteType.Locale_Prompt))
            {
                return this.PrepareLocaleStep(data, config);
            }
            else
            {
                // All is true on an empty list, but the empty case already returned above, so at
                // least one SD item must be present for this to hold.
                var bothSdCards = data.Prerequisites.All(
                    x =>
                        x.PrerequisiteType == PrerequisiteType.InsertSd
                        || x.PrerequisiteType == PrerequisiteType.InvalidSdSize);
                // Outside web installs the same SD-only prerequisites go to the interrogator route
                // instead.
                if (_isWebInstall && bothSdCards)
                {
                    config.IsOnlyOption = true;
                    config.Prerequisites = data.Prerequisites;
                    config.Tokens = _currentMapUpdate.Value.Tokens;
                    config.Updates = GetCurrentMapUpdates();
                    config.SupportsComputerInstall = _currentMapUpdate.Value.Update.ComputerMapUpdate != null;

                    return this.CreateStep(StepSdAwait, config);
                }

                return this.PrepareInterrogatorStep(data, config);
            }
        }

        private UpdateStep HandleStepComputerOnlyInstall(UpdateData data)
        {
            return this.PrepareMapInstallStep();
        }

        /// <summary>
        /// Accepting SD continues the device map operation with SD allowed and opens install.
        /// Declining with a locked card waits on the SD page. Otherwise the locale prompt or the
        /// interrogator comes next.
        /// </summary>
        private UpdateStep HandleSdConfirmationStep(UpdateData data)
        {
            UpdateStep nextStep;
            var config = new UpdateConfig();
            if (data.AllowSdInstall)
            {
                // First throws InvalidOperationException if the current item has no device map
                // token, such as a computer-only map.
                var req = new ContinueUpdateMapRequest
                {
                    AllowSdInstall = true,
                    Token = _currentMapUpdate.Value.Tokens.First(x => x.Type == OperationType.DeviceMapUpdate)
                };

                _operationService.ContinueMapUpdate(req);

                nextStep = this.PrepareMapInstallStep();
            }
            else
            {
                if (data.IsSdLocked)
                {
                    config.IsSdLocked = true;
                    config.IsOnlyOption = data.IsSdOnlyOption;
                    config.Prerequisites = data.Prerequisites;
                    config.Tokens = _currentMapUpdate.Value.Tokens;
                    config.Updates = GetCurrentMapUpdates();
                    config.SupportsComputerInstall = _currentMapUpdate.Value.Update.ComputerMapUpdate != null;

                    return this.CreateStep(StepSdAwait, config);
                }

                if (data.Prerequisites.Any(x => x.PrerequisiteType == PrerequisiteType.Locale_Prompt))
                {
                    nextStep = this.PrepareLocaleStep(data, config);
                }
                else
                {
                    nextStep = this.PrepareInterrogatorStep(data, config);
                }
            }

            return nextStep;
        }

        /// <summary>
        /// Create locale confirmation message translation
        /// </summary>
        /// <param name="data">The data containg the locales</param>
        /// <returns>Next step</returns>
        private UpdateStep HandleLocaleStep(UpdateData data)
        {
            // A blank selection yields no next step.
            UpdateStep nextStep = null;
            if (!string.IsNullOrWhiteSpace(data.SelectedLocale))
            {
                // Only the single selected locale is sent, with the current item's device map
                // token.
                var req = new ContinueUpdateMapRequest
                {
                    Locales = new List<string> { data.SelectedLocale },
                    Token = _currentMapUpdate.Value.Tokens.First(x => x.Type == OperationType.DeviceMapUpdate)
                };
                _operationService.ContinueMapUpdate(req);
                nextStep = this.PrepareMapInstallStep();
            }

            return nextStep;
        }

        /// <summary>
        /// Interrogator step callback
        /// </summary>
        private UpdateStep HandleInterrogatorStep(UpdateData data)
        {
            // Checks run in this order: region, ConfirmSd, other SD types, RemoveFiles. ConfirmSd
            // has to be tested before _sdPrereqs because that list also contains it. Any other
            // choice gives null.
            UpdateStep nextStep = null;
            var config = new UpdateConfig()
            {
                Prerequisites = data.Prerequisites,
                Tokens = _currentMapUpdate.Value.Tokens,
                Updates = GetCurrentMapUpdates(),
                SupportsComputerInstall = _currentMapUpdate.Value.Update.ComputerMapUpdate != null
            };

            if (data.SelectedPrerequisite.PrerequisiteType == PrerequisiteType.SmallerRegion)
            {
                nextStep = this.CreateStep(StepRegionSelection, config);
            }
            else if (data.SelectedPrerequisite.PrerequisiteType == PrerequisiteType.ConfirmSd)
            {
                nextStep = this.CreateStep(StepSdConfirmation, config);
            }
            else if (_sdPrereqs.Contains(data.SelectedPrerequisite.PrerequisiteType))
            {
                nextStep = this.CreateStep(StepSdAwait, config);
            }
            else if (data.SelectedPrerequisite.PrerequisiteType == PrerequisiteType.RemoveFiles)
            {
                // RemoveFiles continues the install on internal storage and goes straight to the
                // install page.
                var req = new ContinueUpdateMapRequest
                {
                    AllowInternalInstall = true,
                    Token = _currentMapUpdate.Value.Tokens.First(x => x.Type == OperationType.DeviceMapUpdate),
                };
                _operationService.ContinueMapUpdate(req);
                nextStep = this.PrepareMapInstallStep();
            }

            return nextStep;
        }

        /// <summary>
        /// First level prompt. This startes all the prompting 
        /// On computer Map Prompt we need to build the remaining part of the update with part number
        /// </summary>
        /// <param name="data">data containing part number</param>
        /// <returns>Next Step</returns>
        private UpdateStep HandleRegionSelectionStep(UpdateData data)
        {
            // An empty part number yields no next step, and no operation is continued.
            UpdateStep nextStep = null;
            if (!string.IsNullOrEmpty(data.SelectedPartNumber))
            {
                var req = new ContinueUpdateMapRequest
                {
                    PartNumber = data.SelectedPartNumber,
                    Token = _currentMapUpdate.Value.Tokens.First(x => x.Type == OperationType.DeviceMapUpdate)
                };
                this._operationService.ContinueMapUpdate(req);

                // See UpdateMapProcessor.MapPromptResult. It returns early w/o creating BaseCamp token 
                // if there is no ComputerMapUpdate in the OMT update.
                if (data.IsInstallingToComputer)
                {
                    // A computer copy starts only now. Its token joins the current item, so the
                    // install page and AllTokens include it.
                    UpdateComputerMapRequest computerReq = new UpdateComputerMapRequest()
                    {                        
                        Device = this._device.Device,
                        Update = this._currentMapUpdate.Value.Update.ComputerMapUpdate
                    };

                    var response = _operationService.StartComputerMapUpdate(computerReq);
                    this._currentMapUpdate.Value.Tokens.Add(response.Token);
                    // The path chosen on the region page replaces any path copied from the group.
                    this._currentMapUpdate.Value.BaseCampPath = data.BaseCampPath;
                }

                nextStep = this.PrepareMapInstallStep();
            }

            return nextStep;
        }

        /// <summary>
        /// Advances the queue after a map install finishes. The last map ends the wizard and leaves
        /// _currentMapUpdate on the last node. The next item opens the computer-only page or the
        /// preparing maps page.
        /// </summary>
        private UpdateStep HandleMapStep(UpdateData data)
        {
            if (this._currentMapUpdate.Next == null)
            {
                return null;
            }

            this._currentMapUpdate = this._currentMapUpdate.Next;
            var config = new UpdateConfig()
            {
                Tokens = this._currentMapUpdate.Value.Tokens,
                Updates = GetCurrentMapUpdates(),
                SupportsComputerInstall = _currentMapUpdate.Value.Update.ComputerMapUpdate != null
            };

            return this.CreateStep(GetPreparingMapKey(), config);
        }

        /// <summary>
        /// Universal map installs have no follow-up page, so the wizard ends after one.
        /// </summary>
        private UpdateStep HandleUniversalMapStep(UpdateData data)
        {
            return null;
        }

        /// <summary>
        /// Start the preparing steps for the map update after we have completed processing sd requests
        /// </summary>
        /// <param name="data">The result from the SD selection page</param>
        /// <returns>Next step</returns>
        private UpdateStep HandleSdSelection(UpdateData data)
        {
            // Without SD permission there is no next step.
            UpdateStep nextStep = null;
            if (data.AllowSdInstall)
            {
                var req = new ContinueUpdateMapRequest
                {
                    Token = _currentMapUpdate.Value.Tokens.First(x => x.Type == OperationType.DeviceMapUpdate),
                    AllowSdInstall = true
                };
                _operationService.ContinueMapUpdate(req);

                nextStep = this.PrepareMapInstallStep();
            }
            return nextStep;
        }

        /// <summary>
        /// Every page is built here, so the map position, web install flag and bubble position are
        /// filled the same way for all pages.
        /// </summary>
        private UpdateStep CreateStep(string key, UpdateConfig config)
        {
            var currentMap = _currentMapUpdate;
            // Counts the whole queue. With three maps, IsMultipleMaps is true on every node and
            // IsFinalMap only on the third; with no queue both are false.
            config.IsMultipleMaps = currentMap != null && currentMap.List.Count() > 1;
            config.IsFinalMap = currentMap != null && currentMap.Next == null;
            config.IsWebInstall = _isWebInstall;
            // The page gets its bubble index and the bubble total so it can show its position in
            // the progress bar.
            config.CurrentStepGroup = this.GetBubbleIndex(key);
            config.TotalStepGroups = BubbleTitles.Count();
            // The page is paired with its key so MoveNextWizardStep can read the key again when
            // the page completes.
            var result = _stepFactory[key](config);

            return new UpdateStep(key, result);
        }

        /// <summary>
        /// Get preparing map wizard step key for the current update item
        /// </summary>
        /// <returns>Preparing map key</returns>
        private string GetPreparingMapKey()
        {
            // Set in InitMapSteps when the map has no device part.
            if (_currentMapUpdate.Value.IsComputerOnlyInstall)
            {
                return StepComputerOnlyInstall;
            }
            else
            {
                return StepPreparingMaps;
            }
        }

        /// <summary>
        /// Finalize the operations. This is used to cancel operations that customers did not want to proceed with
        /// after we have waiting.
        /// </summary>
        private void FinalizeOperations()
        {
            // AllTokens is rebuilt on each call, and one cancel request is sent per token in list
            // order, whatever the operation's state. A token listed twice gets two requests.
            foreach (OperationToken token in AllTokens)
            {
                OperationsRequest req = new OperationsRequest(token);
                _operationService.CancelOperation(req);
            }
        }

        /// <summary>
        /// Show a faq banner to take the user to go and error faqs
        /// </summary>
        private void ShowFaqBanner()
        {
            // The link runs only when the user picks the learn more action on the banner; the
            // process object is captured for that moment.
            ILinkProcess process = new LinkProcess();
            var action = new NotificationLink(Resources.LearnMore, () =>
            {
                process.TryStart("https://support.example/en-US/?faq=GuclsqmdI02dC0ULxHR2T6", null);
            });
            var notif = NotificationBanner.CreateDeviceNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error,
                    Resources.UpdateFailedSupportBanner,
                    _device.UnitId,
                    action);
            _notificationManager.AddNotification(notif);
            // Like the plain failure path, this marks the task bar as failed and returns to the
            // dashboard.
            _taskBarInfo.ShowError();

            _navService.GoBackToType(NavigationArgs.NonUser, typeof(DeviceDashboardViewModel), typeof(MarineDashboardViewModel));
        }
        
        /// <summary>
        /// Skips the locale page when the device's active language fits: some extra content has
        /// that locale, or no extra content names any locale. An empty content list counts as the
        /// second case, so the active language is chosen. If every item names other locales, the
        /// user is asked.
        /// </summary>
        private UpdateStep PrepareLocaleStep(UpdateData data, UpdateConfig config)
        {
            var detailedUpdate = _currentMapUpdate.Value.Update.DeviceMapUpdate;
            var activeLanguage = LocaleHelper.NormalizeLocale(this._device.XmlDevice.Extensions.ActiveLanguage);
            if (!string.IsNullOrEmpty(activeLanguage))
            {
                var additionalContents = detailedUpdate.Content.SelectMany(x => x.AdditionalContent).ToList();
                if (additionalContents.Any(x => x.Locale == activeLanguage) || additionalContents.All(x => string.IsNullOrWhiteSpace(x.Locale)))
                {
                    data.SelectedLocale = activeLanguage;
                    // This calls HandleLocaleStep directly, continuing the map with the active
                    // language and returning the install page.
                    return this.HandleLocaleStep(data);
                }
            }

            config.Prerequisites = data.Prerequisites;
            return CreateStep(StepLocaleSelection, config);
        }

        /// <summary>
        /// Prepare interrogator step, if it applies
        /// </summary>
        private UpdateStep PrepareInterrogatorStep(UpdateData data, UpdateConfig config)
        {
            // Locale prompts are removed before the checks, and only this filtered list is passed
            // to the following pages.
            List<Prerequisite> interrogatorSupportedPrerequisites = data.Prerequisites.Where(x => x.PrerequisiteType != PrerequisiteType.Locale_Prompt).ToList();
            var hasSdPrereq = interrogatorSupportedPrerequisites.Any(x => _sdPrereqs.Contains(x.PrerequisiteType));
            var hasAoemPrereq = interrogatorSupportedPrerequisites.Any(x => x.PrerequisiteType == PrerequisiteType.SmallerRegion);
            // Overided checks:
            if (_device.Capabilities.SupportsAutoOemUpdates)
            {
                if (hasAoemPrereq)
                {
                    // Aoem with Region prereq is decision tree only, no OMT prompt for user
                    config.Prerequisites = interrogatorSupportedPrerequisites;
                    config.Tokens = _currentMapUpdate.Value.Tokens;
                    config.Updates = GetCurrentMapUpdates();
                    config.SupportsComputerInstall = _currentMapUpdate.Value.Update.ComputerMapUpdate != null;
                    return CreateStep(StepRegionSelection, config);
                }
                
                // Aoem has a special no-option page that does not go back to the retry interrogator page.
                if (hasSdPrereq)
                {
                    // Aoem with SD needs decision tree only, no OMT prompt for user
                    config.Tokens = _currentMapUpdate.Value.Tokens;
                    config.Updates = GetCurrentMapUpdates();
                    return CreateStep(StepZalnodorSpace, config);
                }
            }
            else
            {
                // For other devices, either kind raises the help banner. SD issues go to the
                // interrogator page with only prerequisites, and region issues go to region
                // selection with the full map details.
                if (hasAoemPrereq || hasSdPrereq)
                {
                    // Only show interrogator notification when not a web install.
                    if (!_isWebInstall)
                    {
                        NotificationBanner notif = NotificationBanner.CreateNotification(
                            NotificationType.WorkStatus,
                            NotificationDisplayType.Warning,
                            Resources.NotificationWeNeedYourHelpMap,
                            InterrogatorNotifications);
                        _notificationManager.AddNotification(notif);
                    }
                    
                    if (hasSdPrereq)
                    {
                        // The interrogator page gets no tokens or updates. HandleInterrogatorStep
                        // rebuilds them from the current item after the user chooses.
                        var configWithNoTokens = new UpdateConfig { Prerequisites = interrogatorSupportedPrerequisites };
                        return CreateStep(StepInterrogator, configWithNoTokens);
                    }

                    config.Prerequisites = interrogatorSupportedPrerequisites;
                    config.Tokens = _currentMapUpdate.Value.Tokens;
                    config.Updates = GetCurrentMapUpdates();
                    config.SupportsComputerInstall = _currentMapUpdate.Value.Update.ComputerMapUpdate != null;
                    return CreateStep(StepRegionSelection, config);
                }

                // this is an error if zalnodor does not have interrogation.
                var isZalnodorFailPrereq =
                        interrogatorSupportedPrerequisites.Any(x => x.PrerequisiteType == PrerequisiteType.RemoveMedia);
                // A RemoveMedia prerequisite on a non-AOEM device shows the remove media page with
                // the filtered list.
                if (isZalnodorFailPrereq)
                {
                    config.Prerequisites = interrogatorSupportedPrerequisites;
                    return CreateStep(StepInterrogatorRemoveMedia, config);
                }
            }
            

            // No UI options
            return CreateStep(StepInterrogatorNoOptions, new UpdateConfig());
        }

        /// <summary>
        /// Move from type updates to enumerable for translation
        /// </summary>
        /// <returns>Enumerable of map updates</returns>
        private IEnumerable<IUpdate> GetCurrentMapUpdates()
        {
            // Device part first, then the computer part; a computer-only item gives a one-element
            // list.
            var list = new List<IUpdate>();
            if (_currentMapUpdate.Value.Update.DeviceMapUpdate != null)
            {
                list.Add(_currentMapUpdate.Value.Update.DeviceMapUpdate);
            }

            if (_currentMapUpdate.Value.Update.ComputerMapUpdate != null)
            {
                list.Add(_currentMapUpdate.Value.Update.ComputerMapUpdate);
            }

            return list;
        }

        /// <summary>
        /// Get the prepare map step, and populate tokens from the current update item
        /// </summary>
        /// <returns>Prepare map step</returns>
        private UpdateStep PrepareMapInstallStep()
        {
            // Carries the current item's tokens, name, computer path and parts. The request's
            // universal maps are attached to every map install page, even when the group has none.
            var config = new UpdateConfig
            {
                Tokens = _currentMapUpdate.Value.Tokens,
                UpdateDisplayName = _currentMapUpdate.Value.DisplayName,
                Updates = this.GetCurrentMapUpdates(),
                SupportsComputerInstall = _currentMapUpdate.Value.Update.ComputerMapUpdate != null,
                BaseCampPath = _currentMapUpdate.Value.BaseCampPath,
                UniversalMapUpdates = this._updateWizardRequest.UpdateGroup.UniversalMaps
            };

            return this.CreateStep(StepMapInstall, config);
        }

        /// <summary>
        /// Prepare software step
        /// </summary>
        /// <returns>Next step</returns>
        private UpdateStep PrepareSoftwareStep()
        {
            // Uses AllTokens, so the software page also sees classic map tokens whenever a map
            // queue exists.
            var config = new UpdateConfig
            {
                Tokens = this.AllTokens,
                RestartRequired = _updateWizardRequest.UpdateGroup.Softwares.Any(x => x.IsRestartRequired),
                Updates = GetSoftwareAndSafetyCamUpdates()
            };

            return this.CreateStep(StepSoftwareInstall, config);
        }

        /// <summary>
        /// Returns null for statuses that need no extra page, so callers can move on. Golf statuses
        /// throw InvalidOperationException.
        /// </summary>
        private UpdateStep GetNextStepFromSoftwareStatus(UpdateData data)
        {
            UpdateConfig config = new UpdateConfig();
            config.Tokens = this._tokens;
            config.Updates = GetSoftwareAndSafetyCamUpdates();

            switch (data.UpdateSoftwareStatus)
            {
                case UpdateSoftwareStatus.DeviceRestartRequired:
                    return this.CreateStep(StepRestart, config);
                case UpdateSoftwareStatus.ConfirmActivityDelete:
                    return this.CreateStep(StepActivityRemoval, config);
                case UpdateSoftwareStatus.ConfirmGolfMapUpdate:
                case UpdateSoftwareStatus.ConfirmGolfLossOfRegion:
                    throw new InvalidOperationException("Golf Software Status invalid for non Golf devices");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Get Softwares and safety camera updates in the group as a enumerable of updates
        /// </summary>
        /// <returns>Combination of software and map updates</returns>
        private IEnumerable<IUpdate> GetSoftwareAndSafetyCamUpdates()
        {
            // Software updates first, then safety camera updates, as one list of IUpdate.
            var updates = new List<IUpdate>(_updateWizardRequest.UpdateGroup.Softwares);
            updates.AddRange(_updateWizardRequest.UpdateGroup.SafetyCameraUpdates);
            return updates;
        }

        /// <summary>
        /// Item indicating current map installation and tokens to monitor for it.
        /// </summary>
        private class MapUpdateItem
        {
            /// <summary>
            /// Backing list for Tokens. The constructor starts it empty and the setter swaps null
            /// for an empty list, so callers can always add to it.
            /// </summary>
            private List<OperationToken> _tokens;

            /// <summary>
            /// Copied from the preparing maps result by HandlePreparingMapsStep.
            /// </summary>
            public IEnumerable<Prerequisite> Prerequisites { get; set; }

            /// <summary>
            /// Set from the group's map entry for computer installs, or later from the region
            /// page's result.
            /// </summary>
            public string BaseCampPath { get; set; }

            /// <summary>
            /// Gets or sets result from create update operation
            /// </summary>
            public DetailedMapUpdate Update { get; set; }

            /// <summary>
            /// Gets or sets tokens related to this update
            /// </summary>
            public List<OperationToken> Tokens
            {
                get
                {
                    return _tokens;
                }

                set
                {
                    // make sure we are not null
                    _tokens = value ?? new List<OperationToken>();
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this is a map being installed on a computer only
            /// </summary>
            public bool IsComputerOnlyInstall { get; set; }

            /// <summary>
            /// Prefers the device update's localized name, then the computer update's name, then a
            /// default. Update must be set before this is read.
            /// </summary>
            public string DisplayName
            {
                get
                {
                    if (this.Update.DeviceMapUpdate != null)
                    {
                        return this.Update.DeviceMapUpdate.LocalizedDisplayName();
                    }

                    if (this.Update.ComputerMapUpdate != null)
                    {
                        return this.Update.ComputerMapUpdate.DisplayName;
                    }
                    
                    return Resources.DefaultMapUpdateName;
                }
            }

            public MapUpdateItem()
            {
                _tokens = new List<OperationToken>();
            }
        }

        /// <summary>
        /// Shared by all instances; InitStepsAsync logs setup failures with it and OnFailed logs
        /// space shortfalls.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    }
}

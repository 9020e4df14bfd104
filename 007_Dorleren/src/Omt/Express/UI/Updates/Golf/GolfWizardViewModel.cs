/*
 * Decides its progress bubbles once, in the constructor, from the request's update group, then
 * builds each step only when the previous one finishes. MoveNextWizardStep reads the finished
 * step's key and result, may send a continue request to the operation service, and creates the
 * next step through the keyed factory. Each operation it starts (software, golf preparation, map
 * installs) is added to _tokens, which is cancelled when the user leaves, the wizard aborts or it
 * fails. _prepareToken, _softwareToken and _softwareStatus carry state from step to step, above
 * all whether a map choice answers a paused software update or the golf preparation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.Features.Indexed;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Map.Golf;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.UI.Updates.Golf
{
    /// <summary>
    /// The update wizard of devices that support course view updates: software first (with its
    /// restart and activity removal), then the golf maps. The golf maps are prepared on the device
    /// before they install; when they do not all fit, the user chooses the ones to keep. When the
    /// software itself needs room, the user chooses a golf map to give up.
    /// </summary>
    public class GolfWizardViewModel : PageWizardViewModelBase<ICompletable<UpdateData>>
    {
        /// <summary>
        /// Bubble keys group steps on the progress bar; GetBubbleTitle maps each to its label.
        /// </summary>
        private const string BubbleSoftware = "GolfBubbleSoftware";
        private const string BubbleRestart = "GolfBubbleRestart";
        private const string BubblePreparing = "GolfBubblePreparing";
        private const string BubbleMap = "GolfBubbleMap";

        /// <summary>
        /// Step keys index _stepFactory directly in CreateStep, so each key used there needs a
        /// registered factory.
        /// </summary>
        public const string StepPreparingSoftware = "GolfStepPreparingSoftware";
        public const string StepSoftwareInstall = "GolfStepSoftwareInstall";
        public const string StepRestart = "GolfStepRestart";
        public const string StepFinalizing = "GolfStepFinalizing";
        public const string StepActivityRemoval = "GolfStepActivityRemoval";
        public const string StepGolfPreparation = "GolfStepGolfPreparation";
        public const string StepChooseMap = "GolfStepChooseMapSelection";
        public const string StepMapInstall = "GolfStepMapInstall";

        private readonly UpdateWizardRequest _request;
        private readonly IClientDevice _device;
        private readonly IOperationService _operationService;
        private readonly ITaskBarInfo _taskBarInfo;
        private readonly IIndex<string, Func<UpdateConfig, ICompletable<UpdateData>>> _stepFactory;
        /// <summary>
        /// Tokens started so far: software at construction, then the preparation and the map
        /// installs. SoftwareConfig passes this same list, not a copy, so steps see tokens added
        /// later.
        /// </summary>
        private readonly List<OperationToken> _tokens = new List<OperationToken>();
        /// <summary>
        /// Device map updates of the group's maps; maps without one are dropped.
        /// </summary>
        private readonly List<IDeviceMapUpdate> _golfMaps;
        /// <summary>
        /// Set anew by each PrepareGolfStep call and read by the preparation and map choice steps.
        /// </summary>
        private OperationToken _prepareToken;

        /// <summary>The software update waiting for the user's choice of a golf map, and what it asked.</summary>
        private OperationToken _softwareToken;
        /// <summary>
        /// Non-null only between a software pause for a golf decision and the choice that answers
        /// it.
        /// </summary>
        private UpdateSoftwareStatus? _softwareStatus;

        public GolfWizardViewModel(
            UpdateWizardRequest request,
            INavigationService navService,
            INotificationManager notifManager,
            IOperationService opService,
            ITaskBarInfo taskBarInfo,
            IIndex<string, Func<UpdateConfig, ICompletable<UpdateData>>> stepFactory)
            : base(navService, notifManager)
        {
            _request = request ?? throw new ArgumentNullException(nameof(request));
            // Softwares, Reinstalls and Maps are all read from the group below.
            if (request.UpdateGroup == null)
            {
                throw new ArgumentException("UpdateGroup can not be null");
            }

            _device = request.Device;
            _operationService = opService ?? throw new ArgumentNullException(nameof(opService));
            _taskBarInfo = taskBarInfo ?? throw new ArgumentNullException(nameof(taskBarInfo));
            _stepFactory = stepFactory ?? throw new ArgumentNullException(nameof(stepFactory));
            _golfMaps = request.UpdateGroup.Maps.Select(x => x.MapUpdate.DeviceMapUpdate).Where(x => x != null).ToList();

            // The software operations start here, before any step is shown; an empty result means
            // no software step runs.
            _tokens.AddRange(UpdateWizardHelpers.UpdateSoftwares(_device, _operationService, request.UpdateGroup.Softwares, request.UpdateGroup.Reinstalls));
            if (_tokens.Any())
            {
                AddStep(BubbleSoftware, StepPreparingSoftware, StepSoftwareInstall);
            }

            // Decided from the software flags alone, so this bubble can exist even when no
            // software operation started.
            if (request.UpdateGroup.Softwares.Any(x => x.IsRestartRequired))
            {
                AddStep(BubbleRestart, StepRestart);
            }

            if (_golfMaps.Any())
            {
                // Both golf bubbles are added together; without golf maps neither exists.
                AddStep(BubblePreparing, StepGolfPreparation);
                AddStep(BubbleMap, StepMapInstall);
            }
        }

        public override bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // The current step may veto leaving; otherwise every recorded operation is cancelled,
            // in either direction.
            if (CurrentStep is INavigateAware step && !step.OnNavigateAway(direction, args))
            {
                return false;
            }

            CancelOperations();
            return true;
        }

        protected override string GetBubbleTitle(string bubbleKey)
        {
            switch (bubbleKey)
            {
                case BubbleSoftware:
                    return Resources.WizardSoftware;
                case BubbleRestart:
                    return Resources.WizardRestart;
                case BubblePreparing:
                    return Resources.WizardPreparing;
                case BubbleMap:
                    return Resources.WizardMaps;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Chooses the next step from the key of the step that just finished; null finishes the
        /// wizard.
        /// </summary>
        protected override void MoveNextWizardStep()
        {
            UpdateStep nextStep = null;
            switch (CurrentKeyedStep?.Key)
            {
                case null:
                    // First call, with no step yet: software when operations started, else golf
                    // preparation, which is null with no golf maps and so ends the wizard at once.
                    nextStep = _tokens.Any() ? CreateStep(StepPreparingSoftware, SoftwareConfig()) : PrepareGolfStep();
                    break;
                case StepPreparingSoftware:
                    nextStep = CreateStep(StepSoftwareInstall, SoftwareConfig());
                    break;
                case StepSoftwareInstall:
                    nextStep = HandleSoftwareStep(CurrentStep.Result);
                    break;
                case StepActivityRemoval:
                    // The user confirmed removing activities: the service is told to delete them,
                    // and the install step waits on the same software tokens again.
                    _operationService.ContinueImportantSoftwareUpdate(ContinueUpdateImportantSoftwareRequest.CreateDeleteActivitiesRequest(CurrentStep.Result.OperationToken));
                    nextStep = CreateStep(StepSoftwareInstall, SoftwareConfig());
                    break;
                case StepRestart:
                    // Only the first required software update is told the device restarted.
                    if (_tokens.Any(x => x.Type == OperationType.RequiredSoftwareUpdate))
                    {
                        _operationService.ContinueImportantSoftwareUpdate(ContinueUpdateImportantSoftwareRequest.CreateDeviceRestartedRequest(_tokens.First(x => x.Type == OperationType.RequiredSoftwareUpdate)));
                    }

                    // Without golf maps PrepareGolfStep is null, so a finalizing step waits on all
                    // recorded tokens instead.
                    nextStep = PrepareGolfStep() ?? CreateStep(StepFinalizing, new UpdateConfig { Tokens = _tokens });
                    break;
                case StepGolfPreparation:
                    var prepared = CurrentStep.Result;
                    // GolfPreparationViewModel sets SelectedGolfMaps only when every map fits;
                    // null sends the user to choose, with the preparation token.
                    nextStep = prepared.SelectedGolfMaps != null
                        ? PrepareMapInstallStep(prepared.SelectedGolfMaps)
                        : CreateStep(StepChooseMap, new UpdateConfig { Tokens = new[] { _prepareToken }, Updates = _golfMaps });
                    break;
                case StepChooseMap:
                    nextStep = HandleChooseMapStep(CurrentStep.Result);
                    break;
            }

            SetNewStep(nextStep);
        }

        protected override void OnFinished()
        {
            // Success banner and task bar first, then back to the dashboard as a non-user
            // navigation.
            NotificationManager.AddNotification(NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus, NotificationDisplayType.Success, Resources.UpdatesComplete, _device.UnitId));
            _taskBarInfo.ShowSuccess();
            NavigationService.GoBackToType(NavigationArgs.NonUser, typeof(DeviceDashboardViewModel));
        }

        protected override void OnAborted()
        {
            CancelOperations();
            NavigationService.GoBackToType(typeof(DeviceDashboardViewModel), typeof(DetailsViewModel));
        }

        protected override void OnFailed(Exception exception)
        {
            // Operations are cancelled before the error banner and the return to the dashboard.
            CancelOperations();
            NotificationManager.AddNotification(NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.InstallFailed, _device.UnitId));
            _taskBarInfo.ShowError();
            NavigationService.GoBackToType(NavigationArgs.NonUser, typeof(DeviceDashboardViewModel));
        }

        private UpdateStep HandleSoftwareStep(UpdateData data)
        {
            switch (data.UpdateSoftwareStatus)
            {
                // A restart asked for at this point gets its own step, which then leads to golf
                // preparation or finalizing.
                case UpdateSoftwareStatus.DeviceRestartRequired:
                    return CreateStep(StepRestart, SoftwareConfig());
                case UpdateSoftwareStatus.ConfirmActivityDelete:
                    return CreateStep(StepActivityRemoval, SoftwareConfig());
                case UpdateSoftwareStatus.ConfirmGolfMapUpdate:
                case UpdateSoftwareStatus.ConfirmGolfLossOfRegion:
                    // The software needs room: the user picks the golf maps to keep.
                    _softwareToken = data.OperationToken;
                    _softwareStatus = data.UpdateSoftwareStatus;
                    // SoftwareConfig gives a new object on each call, so these extra fields stay
                    // on this step's config only.
                    var config = SoftwareConfig();
                    config.Updates = _golfMaps;
                    config.TotalRequiredSpace = data.TotalRequiredSpace;
                    config.TotalExpectedFreeSpace = data.TotalExpectedFreeSpace;
                    return CreateStep(StepChooseMap, config);
                // Any other status means the software part is finished; golf preparation follows,
                // or the wizard ends when there are no maps.
                default:
                    return PrepareGolfStep();
            }
        }

        private UpdateStep HandleChooseMapStep(UpdateData data)
        {
            // A choice with no rejected list is treated as rejecting nothing.
            var rejected = data.RejectedGolfMaps ?? new List<IDeviceMapUpdate>();
            if (_softwareStatus != null)
            {
                // The software update goes on, freeing the room of the first map given up.
                var partNumber = rejected.Select(x => x.Content?.FirstOrDefault()?.PartNumber).FirstOrDefault(x => x != null);
                // A loss-of-region answer asks the service to delete that golf map; the map update
                // answer sends a pending-map request with the same part number.
                _operationService.ContinueImportantSoftwareUpdate(_softwareStatus == UpdateSoftwareStatus.ConfirmGolfLossOfRegion
                    ? ContinueUpdateImportantSoftwareRequest.CreateDeleteGolfMapRequest(_softwareToken, partNumber)
                    : ContinueUpdateImportantSoftwareRequest.CreatePendingGolfMapRequest(_softwareToken, partNumber));
                // Cleared so a later map choice goes to the preparation branch; the install step
                // then waits for the software to finish.
                _softwareStatus = null;
                return CreateStep(StepSoftwareInstall, SoftwareConfig());
            }

            // The preparation removes the maps given up (named by the content it measured) before
            // the kept ones install.
            if (rejected.Any())
            {
                // Each rejected map is described by its recommended content, else its first
                // content.
                var updatesToRemove = rejected.Select(x => GolfMapUpdateLite.FromMapContent(x.AllContent.FirstOrDefault(c => c.IsRecommended) ?? x.AllContent.First()));
                _operationService.ContinueGolfPrepare(new ContinueGolfPreparationRequest(_prepareToken, updatesToRemove));
            }

            // An empty or missing selection yields no install step, which ends the wizard.
            return PrepareMapInstallStep(data.SelectedGolfMaps ?? new List<IDeviceMapUpdate>());
        }

        /// <summary>Starts the golf preparation of the maps; null when there are none.</summary>
        private UpdateStep PrepareGolfStep()
        {
            if (!_golfMaps.Any())
            {
                // Null lets callers fall back, as the restart case does to its finalizing step.
                return null;
            }

            _prepareToken = _operationService.StartGolfPreparation(new GolfPreparationRequest { Device = _device.Device, AvailableUpdates = _golfMaps }).Token;
            // Recorded so that leaving or failing cancels the preparation too.
            _tokens.Add(_prepareToken);
            return CreateStep(StepGolfPreparation, new UpdateConfig { Tokens = new[] { _prepareToken }, Updates = _golfMaps });
        }

        /// <summary>Starts the update of each map kept; null when none is.</summary>
        private UpdateStep PrepareMapInstallStep(IReadOnlyCollection<IDeviceMapUpdate> maps)
        {
            if (!maps.Any())
            {
                return null;
            }

            // ToList starts all map updates now, one operation each, with internal install
            // allowed.
            var mapTokens = maps.Select(map => _operationService.StartMapUpdate(new UpdateMapRequest { MapUpdate = map, Device = _device.Device, AllowInternalInstall = true }).Token).ToList();
            _tokens.AddRange(mapTokens);
            return CreateStep(StepMapInstall, new UpdateConfig { Tokens = mapTokens, Updates = maps });
        }

        private UpdateConfig SoftwareConfig() => new UpdateConfig
        {
            Tokens = _tokens,
            Updates = _request.UpdateGroup.Softwares,
            RestartRequired = _request.UpdateGroup.Softwares.Any(x => x.IsRestartRequired)
        };

        private UpdateStep CreateStep(string key, UpdateConfig config)
        {
            // Steps build their title from these, as GolfPreparationViewModel shows
            // CurrentStepGroup + 1 of TotalStepGroups.
            config.CurrentStepGroup = GetBubbleIndex(key);
            config.TotalStepGroups = BubbleTitles.Count();
            return new UpdateStep(key, _stepFactory[key](config));
        }

        private void CancelOperations()
        {
            // Tokens are never removed, so a later abort or failure cancels the same operations
            // again.
            foreach (var token in _tokens)
            {
                _operationService.CancelOperation(new OperationsRequest(token));
            }
        }
    }
}

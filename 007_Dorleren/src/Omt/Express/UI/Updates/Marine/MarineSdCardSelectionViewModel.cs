/*
 * Lets the user pick a removable drive for one of three flows: installing charts from an SD card
 * request, writing bulk software updates to removable storage, or downloading a chart
 * subscription. The constructor chooses which of these Continue runs from whichever request object
 * is not null. It fills the drive list in the background and fills it again when a USB-attach
 * message arrives. Choosing a drive resets the error state and then runs the read-only, size-limit
 * and free-space checks that set CanContinue. LoadAsync works out the minimum card size and reads
 * the size-limit flag from app config. Continue then starts the matching operation and calls
 * OnCompleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Operation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Networking.Omt;
using Networking.Omt.Dto;
using Networking.Omt.Dto.MarineSubscriptionService;
using Operations.Marine;
using Chart = Networking.Omt.Dto.MarineSubscriptionService.Chart;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class MarineSdCardSelectionViewModel : Completable, IDisposable
    {
        /// <summary>
        /// The messenger handler compares each incoming int message with this value, and only a
        /// match makes it read the drive list again.
        /// </summary>
        private const int UsbEventAttached = 537;

        /// <summary>
        /// The constructor requires at least one of these three to be non-null. ContinueCommand and
        /// LoadAsync check them in the order sd card, software, subscription, but the SelectedItem
        /// setter checks the subscription chart before the software request.
        /// </summary>
        private readonly MarineSdCardSelectionRequest _sdCardRequest;
        private readonly MarineSwRemovableStorageSelectionRequest _swRemovableStorageRequest;
        private readonly Chart _subscriptionChart;
        private readonly IFileUtil _fileUtil;
        private readonly IMarineService _marineService;
        private readonly ISubService _subService;
        private readonly IMessenger _messenger;
        private readonly INavigationService _navService;
        private readonly IFileSystem _fileSystem;
        private readonly IMarineSubscriptionService _marineSubscriptionService;
        private readonly IAppConfig _appConfig;
        /// <summary>
        /// Backing list for AvailableDrives. Only that property's setter changes it, and the setter
        /// always puts the SelectDrive placeholder at index 0.
        /// </summary>
        private readonly List<string> _drives = new List<string>();

        /// <summary>
        /// Created for each chart install. OnOperationStatusMessage completes it when the matching
        /// operation reports that preparation is complete.
        /// </summary>
        private TaskCompletionSource<bool> _tcs;

        private string _errorText;
        private bool _showSdLockedInfo;
        private string _selectedItem;
        private int _stepNumber;
        private int _totalSteps;
        private IDriveInfo _swUpdateDriveInfo;
        /// <summary>
        /// Set by LoadAsync in the software flow only, and stays 0 until LoadAsync has run.
        /// </summary>
        private long _updateDownloadSize;
        private readonly MarineBulkSoftwareUpdateOperation.Factory _marineBulkSoftwareUpdateOperationFunc;
        private readonly MarineChartSubscriptionUpdateOperation.Factory _chartSubscriptionUpdateOperationFactory;
        /// <summary>
        /// Cache keyed by drive name, with "C" used for the computer. Each entry holds the bytes
        /// needed and the free bytes measured at that time, and it is reused only while free space
        /// stays unchanged.
        /// </summary>
        private readonly Dictionary<string, (long Needed, long Available)> _driveSpaceNeeded   = new Dictionary<string, (long, long)>();

        private new static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        // Bindable members
        public string Title
        {
            get
            {
                // Shows the step prefix only when both counts are positive. For example, step 2 of
                // 3 is formatted through StepTitleFormat, while 0 of 3 gives the plain title.
                if (StepNumber > 0 && TotalSteps > 0)
                {
                    return string.Format(Properties.Resources.StepTitleFormat, StepNumber, TotalSteps, Properties.Resources.InsertSDCard);
                }
                return Properties.Resources.InsertSDCard;
            }
        }

        public string BodyText
        {
            get
            {
                // When the size limit is on, a single resource text gives both the minimum size
                // and the 32 GB maximum. Otherwise two numbered steps are built with only the
                // minimum size.
                if (_limitSize)
                {
                    return string.Format(Properties.Resources.InsertSDCardSteps, UnitConverter.ParseDisplaySize(MinCardSizeBytes), "32 " + Properties.Resources.Gigabyte);
                }
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("1. " + Properties.Resources.GetSdCardCapacity, UnitConverter.ParseDisplaySize(MinCardSizeBytes));
                builder.AppendLine().AppendLine();
                builder.Append("2. " + Properties.Resources.InsertSdCardSelect);
                return builder.ToString();
            }
        }

        public int StepNumber
        {
            get
            {
                return _stepNumber;
            }
            set
            {
                Set(() => StepNumber, ref _stepNumber, value);
                // Title is computed from StepNumber, so bindings have to be told to read it again.
                RaisePropertyChanged(() => Title);
            }
        }

        public int TotalSteps
        {
            get
            {
                return _totalSteps;
            }
            set
            {
                Set(() => TotalSteps, ref _totalSteps, value);
                RaisePropertyChanged(() => Title);
            }
        }

        public IReadOnlyList<string> AvailableDrives
        {
            get
            {
                return _drives.AsReadOnly();
            }

            private set
            {
                // Rebuilds the list with the placeholder first and the given drives after it. For
                // example, drives E:\ and F:\ give three entries, and a null value leaves only the
                // placeholder.
                _drives.Clear();
                _drives.Add(Properties.Resources.SelectDrive);
                _drives.AddRange(value ?? System.Linq.Enumerable.Empty<string>());
                RaisePropertyChanged(() => AvailableDrives);
                RaisePropertyChanged(() => IsDriveSelected); // Not automatic because it's "AvailableDrives" is added above...
            }
        }

        public string SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // The equality guard stops the checks, dialogs and space lookups below from
                // running again for the same selection.
                if (_selectedItem == value)
                {
                    return;
                }
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
                RaisePropertyChanged(() => IsDriveSelected);
                // Clears the state left by the previous selection. Each check below that fails
                // sets CanContinue back to false.
                ErrorText = null;
                ShowSdLockedInfo = false;
                _swUpdateDriveInfo = null;
                CanContinue = true;

                // Picking the placeholder clears the earlier error state and leaves Continue
                // disabled until a drive is picked.
                if (_selectedItem.Equals(Properties.Resources.SelectDrive))
                {
                    CanContinue = false;
                    return;
                }

                // The read-only check runs first. A locked card shows the locked info and stops
                // before any size checks.
                _swUpdateDriveInfo = _fileSystem.DriveInfo.New(_selectedItem);
                ShowSdLockedInfo = _fileUtil.IsReadOnly(_swUpdateDriveInfo.Name);
                if (ShowSdLockedInfo)
                {
                    CanContinue = false;
                    return;
                }

                // 32000000000 bytes is 32 GB in decimal units. Larger cards are rejected only
                // while _limitSize is true.
                if (_limitSize && _swUpdateDriveInfo.TotalSize > 32000000000)
                {
                    CanContinue = false;
                    ErrorText = string.Format(Properties.Resources.SDCardTooLarge, "32 " + Properties.Resources.Gigabyte);
                    return;
                }
                if (_subscriptionChart != null)
                {
                    // The subscription space check runs asynchronously and is exposed for binding.
                    // CanContinue stays true unless that check later fails.
                    SpaceCheckLoadTask = new TaskAdapter(EnsureEnoughSpaceForSubscriptionAsync());
                    return;
                }
                if (_swRemovableStorageRequest != null)
                {
                    // In the software flow the check is synchronous. On success the deletion
                    // warning runs on the thread pool, and if it is declined the selection goes
                    // back to the placeholder.
                    if (EnsureEnoughSpace(_swUpdateDriveInfo, _updateDownloadSize))
                    {
                        _ = Task.Run(ShowDeletionWarning);
                        return;
                    }

                    CanContinue = false;
                    ShowNotEnoughSpaceDialog(_updateDownloadSize);
                }
            }
        }

        /// <summary>
        /// True only when a real drive is chosen, meaning the list holds more than the placeholder
        /// and the selection is not the entry at index 0.
        /// </summary>
        public bool IsDriveSelected => AvailableDrives != null && AvailableDrives.Count > 1 && SelectedItem != null && SelectedItem != AvailableDrives[0];

        public string ErrorText
        {
            get
            {
                return _errorText;
            }

            private set
            {
                Set("ErrorText", ref _errorText, value);
            }
        }

        public bool ShowSdLockedInfo
        {
            get { return _showSdLockedInfo; }
            private set { Set("ShowSdLockedInfo", ref _showSdLockedInfo, value); }
        }

        public OperationToken OperationToken { get; private set; }

        public ICommand CancelCommand { get; }

        public AsyncCommand ContinueCommand { get; }

        public GenericProgressViewModel GenericProgressViewModel { get; private set; }

        public MarineBulkSoftwareUpdateOperation MarineBulkSoftwareUpdateOperation { get; private set; }

        public MarineChartSubscriptionUpdateOperation MarineChartSubscriptionUpdateOperation { get; private set; }

        /// <summary>
        /// Dialog handlers set this to 0 to move the selection back to the placeholder after the
        /// user declines.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                Set(ref _selectedIndex, value, "SelectedIndex");
            }
        }

        public bool CanContinue
        {
            get { return _canContinue; }
            set { Set(ref _canContinue, value, "CanContinue"); }
        }

        public TaskAdapter LoadTask { get; }

        public TaskAdapter SpaceCheckLoadTask
        {
            get => _spaceCheckLoadTask;
            private set => Set(ref _spaceCheckLoadTask, value, "SpaceCheckLoadTask");
        }

        private int _selectedIndex;
        /// <summary>
        /// Setting this raises BodyText because that text shows the minimum card size.
        /// </summary>
        private long MinCardSizeBytes
        {
            get => _minCardSizeBytes;
            set
            {
                _minCardSizeBytes = value;
                RaisePropertyChanged("BodyText");
            }
        }
        private long _minCardSizeBytes;
        private TaskAdapter _spaceCheckLoadTask;
        private bool _canContinue;
        /// <summary>
        /// Set to true in the constructor and possibly overwritten by the app-config flag in
        /// LoadAsync.
        /// </summary>
        private bool _limitSize;

        public MarineSdCardSelectionViewModel(
            IFileUtil fileUtil,
            IAppConfig appConfig,
            IMarineService marineService,
            ISubService subService,
            IMessenger messenger,
            INavigationService navService,
            IFileSystem fileSystem,
            MarineBulkSoftwareUpdateOperation.Factory marineBulkSoftwareUpdateOperationFunc,
            MarineChartSubscriptionUpdateOperation.Factory chartSubscriptionUpdateOperationFactory,
            IMarineSubscriptionService marineSubscriptionService,
            MarineSdCardSelectionRequest sdCardSelectionRequest = null,
            MarineSwRemovableStorageSelectionRequest swRemovableStorageSelectionRequest = null,
            Chart subscriptionChart = null
            )
        {
            _sdCardRequest = sdCardSelectionRequest;
            _swRemovableStorageRequest = swRemovableStorageSelectionRequest;
            _subscriptionChart = subscriptionChart;
            // Needs at least one request or chart; a view model with none of them has no flow to
            // run.
            if (_sdCardRequest == null && _swRemovableStorageRequest == null && _subscriptionChart == null)
            {
                throw new ArgumentException(
                    $"Sd card selection request {_sdCardRequest}, " +
                    $"SW removable storage selection request {_swRemovableStorageRequest}, " +
                    $"and subscription sd card selection request {_subscriptionChart} cannot all be null");
            }

            _fileUtil = fileUtil ?? throw new ArgumentNullException(nameof(fileUtil));
            _appConfig = appConfig;
            _marineService = marineService ?? throw new ArgumentNullException(nameof(marineService));
            _subService = subService ?? throw new ArgumentNullException(nameof(subService));
            _messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
            _navService = navService ?? throw new ArgumentNullException(nameof(navService));
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            _marineBulkSoftwareUpdateOperationFunc = marineBulkSoftwareUpdateOperationFunc ?? throw new ArgumentNullException(nameof(marineBulkSoftwareUpdateOperationFunc));
            _chartSubscriptionUpdateOperationFactory = chartSubscriptionUpdateOperationFactory ?? throw new ArgumentNullException(nameof(chartSubscriptionUpdateOperationFactory));
            _marineSubscriptionService = marineSubscriptionService ?? throw new ArgumentNullException(nameof(marineSubscriptionService));

            _limitSize = true;
            // When several requests are given, the first non-null in this order decides which
            // action Continue runs.
            if (_sdCardRequest != null)
            {
                ContinueCommand = new AsyncCommand(InstallChartAsync);
            }
            else if (_swRemovableStorageRequest != null)
            {
                ContinueCommand = new AsyncCommand(InstallAllSoftwareAsync);
            }
            else if (_subscriptionChart != null)
            {
                ContinueCommand = new AsyncCommand(InstallSubscriptionAsync);
            }

            CancelCommand = new RelayCommand(OnCanceled);

            // Fire-and-forget: the drive list fills in later, and until then AvailableDrives is
            // empty.
            SetRemovableDrivesAsync();
            _subService.Subscribe<OperationStatusMessage>(OnOperationStatusMessage);
            // Dispose undoes this registration and the status subscription; without that, the view
            // model keeps receiving both kinds of message.
            _messenger.Register<int>(this, message =>
            {
                switch (message)
                {
                    case UsbEventAttached:
                        SetRemovableDrivesAsync();
                        break;
                }
            });

            // Starts sizing and reading the config as soon as the object is built; the UI can bind
            // to LoadTask to follow its progress.
            LoadTask = new TaskAdapter(LoadAsync());
        }
        public void Dispose()
        {
            _subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);
            _messenger.Unregister(this);
        }

        private async Task LoadAsync()
        {
            // Make sure we've enough space on a card
            if(_sdCardRequest != null)
            {
                // Downloadables without a size count as 0, and a null ChartImages gives 0. For
                // example, two images of 1,000 and 2,000 bytes with additions of 500 give a
                // minimum of 3,500.
                long chartImagesSize = _sdCardRequest.ChartImages?.Sum(x => x.Deliverable.Downloadable?.Size ?? 0) ?? 0;
                long chartAdditionsSize = _sdCardRequest.ChartImages?.SelectMany(x => x.Additions)?.Sum(x => x.Downloadable?.Size ?? 0) ?? 0;
                MinCardSizeBytes = chartImagesSize + chartAdditionsSize;
            }
            else if (_swRemovableStorageRequest != null)
            {
                // Scales the summed update sizes by 1.5 and rounds the result. For example,
                // 1,000,000 bytes becomes 1,500,000, and this scaled value is what
                // EnsureEnoughSpace later compares against.
                long updateSize = (long) Math.Round(_swRemovableStorageRequest.DeviceSwUpdateResponse.Updates.Sum(x => x.Deliverable.SizeInBytes) * 1.5);
                _updateDownloadSize = updateSize;
                MinCardSizeBytes = updateSize;
            }
            else if (_subscriptionChart != null)
            {
                ChartSubscriptionDownloadInfo info = await _marineSubscriptionService.GetChartSubscriptionDownloadInfo(_subscriptionChart);
                // Adds the total uncompressed size of every compressed file to the manifest file
                // size.
                MinCardSizeBytes = info.CompressedFileDownloadInfos.Sum(x => x.TotalUncompressedFileSize) + info.ManifestFileDownloadInfo.FileSize;
            }

            // Check if we limit the size
            Networking.Omt.Dto.AppConfig.AppRule setting = (await _appConfig.GetAppConfigAsync()).FirstOrDefault(i => i.Name == "ExpressMarineLimitSdCardSize");
            // If the rule is missing or its value is not a valid bool, _limitSize keeps its
            // current value.
            if (setting != null && bool.TryParse(setting.Value, out var result))
            {
                _limitSize = result;
                RaisePropertyChanged("BodyText");
            }
        }

        private async Task InstallChartAsync(CancellationToken token)
        {
            // Without a real drive Continue does nothing, so no operation is started.
            if (!IsDriveSelected)
            {
                return;
            }

            ChartInstallRequest chartInstallRequest = new ChartInstallRequest
            {
                InstallPath = SelectedItem,
                AllowOverwrite = true,
                ChartImages = _sdCardRequest.ChartImages?.ToList(),
                DoesAccountSupportNMaps = _sdCardRequest.DoesAccountSupportsNMaps,
                ChartInfo = _sdCardRequest.Chart,
                ProductName = _sdCardRequest.ChartName,
                Account = _sdCardRequest.Account
            };

            // The delay starts before the install so the operation runs at the same time.
            // Cancelling the token makes the await throw OperationCanceledException, which is
            // handled by OnCanceled.
            Task minTimeToAwait = Task.Delay(UiConstants.MiniumExecutionTimeShort, token);
            StartOperationResponse startResponse = _marineService.StartChartInstall(chartInstallRequest);
            // Stored so that OnOperationStatusMessage can pick out status messages for this
            // install.
            OperationToken = startResponse.Token;
            Task opTask = _marineService.WhenCompleteAsync(new OperationsRequest(startResponse.Token));
            _tcs = new TaskCompletionSource<bool>();
            try
            {
                await minTimeToAwait;
                // WhenAny returns whichever finishes first: the whole operation or the
                // preparation-complete signal. The outer await then rethrows that task's
                // exception, if it has one.
                await await Task.WhenAny(opTask, _tcs.Task);
                OnCompleted();
            }
            catch (OperationCanceledException)
            {
                OnCanceled();
                throw;
            }
            catch (Exception exp)
            {
                // Read-only and not-enough-space failures only set ErrorText; any other failure
                // also goes to OnFailed. In every case the exception is rethrown to the command.
                if (!HandleException(exp))
                {
                    OnFailed(exp);
                }

                throw;
            }
        }


        private Task InstallAllSoftwareAsync(CancellationToken token)
        {
            // An empty or missing update list shows a server error and returns without starting
            // anything.
            if (_swRemovableStorageRequest?.DeviceSwUpdateResponse?.Updates == null || _swRemovableStorageRequest.DeviceSwUpdateResponse.Updates.Count == 0)
            {
                _navService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Properties.Resources.Error, Properties.Resources.ErrorCommunicatingWithServer, Properties.Resources.OkButton), true);
                return Task.CompletedTask;
            }

            // The drive is rebuilt as a System.IO.DriveInfo from the selected drive's name for the
            // operation factory.
            MarineBulkSoftwareUpdateOperation = _marineBulkSoftwareUpdateOperationFunc.Invoke(new System.IO.DriveInfo(_swUpdateDriveInfo.Name), _swRemovableStorageRequest.DeviceSwUpdateResponse);
            GenericProgressViewModel = new MarineBulkSoftwareUpdateProgressViewModel(MarineBulkSoftwareUpdateOperation);

            // The operation is not awaited. The progress view model follows it, and this step
            // reports completion at once.
            _ = MarineBulkSoftwareUpdateOperation.RunAsync();
            OnCompleted();
            return Task.CompletedTask;
        }

        private async Task EnsureEnoughSpaceForSubscriptionAsync()
        {
            // Also creates MarineChartSubscriptionUpdateOperation, which InstallSubscriptionAsync
            // uses. A drive must therefore be selected and this check must have run before
            // Continue.
            if (_subscriptionChart == null)
                return;
            IDriveInfo driveInfo = _fileSystem.DriveInfo.New(_selectedItem);

            // Free space on the computer is always read from drive "C", which is also the cache
            // key for it.
            long availableComputerSpace = new DriveInfo("C").AvailableFreeSpace;
            long availableSdSpace = driveInfo.AvailableFreeSpace;

            MarineChartSubscriptionUpdateOperation = _chartSubscriptionUpdateOperationFactory(driveInfo, _subscriptionChart);
            long computerSpaceNeeded;
            try
            {
                // The cached value is used only when the free space matches the value stored with
                // it. Any change in free space causes the download info to be fetched again.
                if (_driveSpaceNeeded.TryGetValue("C", out (long Needed, long Available) compSpaceInfo) && compSpaceInfo.Available == availableComputerSpace)
                {
                    computerSpaceNeeded = compSpaceInfo.Needed;
                }
                else
                {
                    computerSpaceNeeded = MarineChartSubscriptionUpdateOperation.ComputerSpaceNeeded(await _marineSubscriptionService.GetChartSubscriptionDownloadInfo(_subscriptionChart));
                    _driveSpaceNeeded["C"] = (computerSpaceNeeded, availableComputerSpace);
                }

                if(_driveSpaceNeeded.TryGetValue(driveInfo.Name, out (long Needed, long Available) sdSpaceInfo) && sdSpaceInfo.Available == availableSdSpace)
                {
                    MinCardSizeBytes = sdSpaceInfo.Needed;
                }
                else
                {
                    MinCardSizeBytes = await MarineChartSubscriptionUpdateOperation.SdSpaceNeeded();
                    _driveSpaceNeeded[driveInfo.Name] = (MinCardSizeBytes, availableSdSpace);
                }
            }
            catch(Exception e)
            {
                CanContinue = false;
                Logger.Error(e, "Failed to get ChartSubscriptionDownloadInfo - Registered device required");

                MessageViewModel serverErrorMessage = MessageViewModel.CreateSingleOptionMessage(
                    Properties.Resources.ServerErrorTitle,
                    Properties.Resources.ServerErrorBody,
                    Properties.Resources.OkButton
                    );
                _navService.ShowModal(serverErrorMessage, modalType: ModalType.Generic);
                return;
            }

            // The computer is checked first, and the SD card only if the computer has room. For
            // example, with 8 GB needed on a 16 GB card that has 4 GB free, the card fails when it
            // already holds a manifest and passes when it does not.
            if (computerSpaceNeeded > availableComputerSpace)
            {
                CanContinue = false;
                ShowNotEnoughSpaceDialog(computerSpaceNeeded, isSD: false);
            }
            else if ((HasChartSubscriptions(driveInfo.Name) && availableSdSpace < MinCardSizeBytes) || driveInfo.TotalSize < MinCardSizeBytes)
            {
                CanContinue = false;
                ShowNotEnoughSpaceDialog(MinCardSizeBytes);
            }
        }

        private Task InstallSubscriptionAsync(CancellationToken token)
        {
            IDriveInfo driveInfo = _fileSystem.DriveInfo.New(_selectedItem);
            // When the card has no existing subscription, the user must confirm. Declining resets
            // the selection to the placeholder and starts nothing.
            if (!HasChartSubscriptions(driveInfo.Name))
            {
                MessageViewModel message = MessageViewModel.CreateMultiOptionMessage(
                    Properties.Resources.DownloadChartHeader,
                    Properties.Resources.DownloadSubscriptionMessage1 + "\n\n" + Properties.Resources.DownloadSubscriptionMessage2,
                    Properties.Resources.Continue,
                    Properties.Resources.Cancel);

                if (!_navService.ShowModal(message, modalType: ModalType.Generic))
                {
                    SelectedIndex = 0;
                    return Task.CompletedTask;
                }
            }

            GenericProgressViewModel = new MarineChartSubscriptionProgressViewModel(MarineChartSubscriptionUpdateOperation);
            _ = MarineChartSubscriptionUpdateOperation.RunAsync();
            OnCompleted();
            return Task.CompletedTask;
        }

        /// <summary>
        /// async void: errors from reading drives are logged, and the list then holds only the
        /// placeholder.
        /// </summary>
        private async void SetRemovableDrivesAsync()
        {
            IEnumerable<string> drives = null;
            try
            {
                drives = await Task.Run(() => _fileUtil.GetRemovableDrives());
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to read removable drives");
            }

            string oldSelectedItem = SelectedItem;
            AvailableDrives = drives?.ToList().AsReadOnly();
            // Keeps the previous selection if it is still listed, otherwise selects the first
            // entry, which is the placeholder.
            SelectedItem = AvailableDrives?.FirstOrDefault(x => x == oldSelectedItem) ?? AvailableDrives?.FirstOrDefault();

            // Only the subscription flow labels drives by whether they already hold a
            // subscription.
            if(_subscriptionChart == null || !(AvailableDrives?.Count > 0))
            {
                return;
            }

            // Check the drives for the folder
            List<string> taggedDrives = new List<string>();

            foreach (string drive in AvailableDrives)
            {
                // The placeholder is skipped here because the AvailableDrives setter adds it back.
                if (!drive.Equals(Properties.Resources.SelectDrive))
                {
                    if (HasChartSubscriptions(drive))
                        taggedDrives.Add(drive + Properties.Resources.SubscriptionFound);
                    else
                        taggedDrives.Add(drive + Properties.Resources.SubscriptionNotFound);
                }
            }
            AvailableDrives = taggedDrives.ToList().AsReadOnly();
            // oldSelectedItem was read before either assignment, so an earlier tagged entry is
            // matched again when its tag has not changed.
            SelectedItem = AvailableDrives.FirstOrDefault(x => x == oldSelectedItem) ?? AvailableDrives.FirstOrDefault();
        }

        private void OnOperationStatusMessage(OperationStatusMessage message)
        {
            // Ignores status messages from other operations. TrySetResult makes repeated
            // preparation-complete messages harmless.
            if (message.OperationStatus.Token == OperationToken)
            {
                if (message.OperationStatus.PreparationComplete)
                {
                    _tcs?.TrySetResult(true);
                }
            }
        }

        private bool HandleException(Exception exception)
        {
            if (exception == null)
            {
                return false;
            }

            // Read-only returns early and leaves the locked info shown. Every other path clears
            // that info first.
            if (exception is ReadOnlyException)
            {
                ErrorText = Properties.Resources.SDCardLocked;
                ShowSdLockedInfo = true;
                return true;
            }

            ShowSdLockedInfo = false;
            if (exception is NotEnoughSpaceException)
            {
                ErrorText = Properties.Resources.SDCardTooSmall;
                return true;
            }
            return false;
        }

        private bool EnsureEnoughSpace(IDriveInfo drive, long downloadSize)
        {
            // Compares against the card's total size, not its free space, and the size must be
            // strictly greater than downloadSize.
            return drive.IsReady && _swRemovableStorageRequest != null && drive.TotalSize > downloadSize;
        }

        private void ShowDeletionWarning()
        {
            // Runs on a thread pool thread when called from the SelectedItem setter. Declining
            // moves the selection back to the placeholder.
            MessageViewModel message = MessageViewModel.CreateMultiOptionMessage(Properties.Resources.ReformatTitle, Properties.Resources.ReformatBody, Properties.Resources.OkButton, Properties.Resources.Cancel);
            if (!_navService.ShowModal(message, modalType: ModalType.Generic))
            {
                SelectedIndex = 0;
            }
        }

        private void ShowNotEnoughSpaceDialog(long downloadSize, bool isSD = true)
        {
            string spaceString = UnitConverter.ParseDisplaySize(downloadSize);

            // isSD chooses between the SD card wording and the computer wording. The answer to the
            // modal is ignored.
            MessageViewModel message = isSD
                ? MessageViewModel.CreateMultiOptionMessage(Properties.Resources.SDErrorTooSmallHeader,
                string.Format(Properties.Resources.SDTooSmallMessage, spaceString), Properties.Resources.OkButton, Properties.Resources.Cancel)
                : MessageViewModel.CreateMultiOptionMessage(Properties.Resources.InterrogatorNotEnoughSpaceOnComputerHeader,
                string.Format(Properties.Resources.InterrogatorNotEnoughSpaceOnComputerBody, spaceString), Properties.Resources.OkButton, Properties.Resources.Cancel);

            _navService.ShowModal(message, modalType: ModalType.Generic);
        }

        private bool HasChartSubscriptions(string drivePath)
        {
            string testFile = @"DORLEREN/Charts/manifest.db";
            // The relative path is joined to drivePath directly, so drivePath needs a trailing
            // separator, as in E:\.
            return File.Exists(drivePath + testFile);
        }
    }
}

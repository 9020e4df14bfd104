/*
 * Runs one map-update step of the update wizard and reports its progress. The constructor checks
 * the config, builds the title and progress aggregator, subscribes to operation status messages
 * and starts the run. Status updates from the subscription, from OnMessage and from the initial
 * query all go through ProcessOperationStatusAsync, which feeds the progress aggregator and keeps
 * the first computer-map status. OnRunAsync waits for the device map results, then builds a
 * computer install request from that saved status. It runs msiexec, writes unlock data to the
 * user's maps folder and marks the part number as completed in the device data store.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Device;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Service;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Util.IO;
using Microsoft.Win32;
using NLog;

namespace Dorleren.Omt.Express.UI.Updates.Map {
  public class UpdateMapViewModel : AsyncCompletable<UpdateData>, IUpdateProgressViewModel, INotificationConsumer, IDisposable {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Per-user (roaming application data) folder that holds the unlock file and any .gma files
    /// written after a computer install.
    /// </summary>
    private static readonly string ComputerMapsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Dorleren\Maps");
    private static readonly string ComputerUnlockFilePath = Path.Combine(ComputerMapsPath, "UnlockCodes.ucx");

    private readonly IClientDevice _device;
    private readonly IDeviceService _deviceService;
    private readonly IOperationService _operationService;
    private readonly IUpdateService _updateService;
    private readonly ISubService _subService;
    private readonly UpdateConfig _config;
    private readonly string _title;
    private readonly string _pageTag;
    /// <summary>
    /// Set once in the constructor through the Progress setter, which raises the property change.
    /// </summary>
    private IProgressAggregator _progress;
    private readonly INavigationService _navigationService;
    private readonly ITaskBarInfo _taskBarInfo;
    private readonly Func<bool, NotConnectedViewModel> _notConnectedViewModelFactory;
    private readonly IDeviceRepository _deviceRepository;
    private readonly string _baseServiceDataPath;
    private const string InstalledKeyPath = @"SOFTWARE\Dorleren\Installed";
    private const string WebUpdaterKeyPath = @"SOFTWARE\Dorleren\WebUpdater";
    private const string MapSourceKeyPath = @"SOFTWARE\Dorleren\MapSource\Products";
    /// <summary>
    /// First ComputerMapUpdate status seen for this device; OnRunAsync reads its Token, LogKey and
    /// DisplayName, so such a status must have been processed before the computer install request
    /// is built.
    /// </summary>
    private IOperationStatus _computerStatus;

    private Process _process;

    #region IUpdateProgressViewModel Members

    public string Title => _title;

    public IProgressAggregator Progress
    {
      get => _progress;
      private set => Set(() => Progress, ref _progress, value);
    }

    /// <summary>
    /// Matches only notifications created with this instance's GUID tag, so banners from other
    /// pages are not shown here.
    /// </summary>
    public IEnumerable<NotificationFilter> NotificationFilters => new[] { NotificationFilter.CreateFilter(_pageTag)};

    #endregion

    /// <summary>
    /// Resolves under the machine-wide application data folder, for example
    /// C:\ProgramData\Dorleren\Maps\, and is used when the config gives no install path.
    /// </summary>
    public string DefaultComputerInstallPath => Path.Combine(_baseServiceDataPath, @"Maps\");

    public UpdateMapViewModel(IClientDevice device, IDeviceService deviceService, IOperationService operationService, IUpdateService updateService, ISubService subService, IOperationEstimationCalculator estimationCalculator, INotificationManager notificationManager, UpdateConfig config, INavigationService navigationService, ITaskBarInfo taskBarInfo, Func<bool, NotConnectedViewModel> notConnectedViewModelFactory, IDeviceRepository deviceRepository) {
      // Fresh tag per instance, shared by the banners added below and by NotificationFilters.
      _pageTag = Guid.NewGuid().ToString();

      // The estimation calculator and notification manager are only used during construction and
      // are not stored.
      if (estimationCalculator == null) {
        throw new ArgumentNullException(nameof(estimationCalculator));
      }

      if (notificationManager == null) {
        throw new ArgumentNullException(nameof(notificationManager));
      }

      if (config == null) {
        throw new ArgumentNullException(nameof(config));
      }

      // The step is rejected unless at least one token is a device or computer map update.
      if (!config.Tokens.Any(x => x.Type == OperationType.DeviceMapUpdate || x.Type == OperationType.ComputerMapUpdate)) {
        throw new ArgumentException("config must contain at least one map task");
      }
      _config = config;

      _device = device ?? throw new ArgumentNullException(nameof(device));
      _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
      _operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
      _updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
      _subService = subService ?? throw new ArgumentNullException(nameof(subService));

      _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));

      _taskBarInfo = taskBarInfo ?? throw new ArgumentNullException(nameof(taskBarInfo));
      _notConnectedViewModelFactory = notConnectedViewModelFactory ?? throw new ArgumentNullException(nameof(notConnectedViewModelFactory));

      _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));

      var updateName = _device.Capabilities.SupportsAutoOemUpdates ? Dorleren.Omt.Express.Properties.Resources.DownloadingMaps : Dorleren.Omt.Express.Properties.Resources.UpdatingMaps;
      // The banner is shown only for device map tokens on devices without auto OEM updates;
      // IsFinalMap picks the last-step text over the may-need-help text.
      if (config.Tokens.Any(x => x.Type == OperationType.DeviceMapUpdate) && !_device.Capabilities.SupportsAutoOemUpdates) {
        var notification = config.IsFinalMap
          ? NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Info, Dorleren.Omt.Express.Properties.Resources.LastStepNotification, _pageTag)
          : NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Info, Dorleren.Omt.Express.Properties.Resources.MayNeedHelpNotificationDualProm, _pageTag);

        notificationManager.AddNotification(notification);
      }
      // For several maps the display name replaces the downloading/updating text chosen above.
      if (config.IsMultipleMaps) {
        updateName = string.Format(Dorleren.Omt.Express.Properties.Resources.UpdatingFormat, config.UpdateDisplayName);
      }

      // The step group is zero-based, so CurrentStepGroup 0 with TotalStepGroups 3 passes 1 and 3
      // to the format.
      _title = string.Format(Dorleren.Omt.Express.Properties.Resources.StepTitleFormat, config.CurrentStepGroup + 1, config.TotalStepGroups, updateName);

      var hasDeviceMaps = _config.Tokens.Any(x => x.Type == OperationType.DeviceMapUpdate);

      Progress = new MapProgressAggregator(_device, estimationCalculator, hasDeviceMaps);

      // Dispose removes this same handler; live status messages can arrive before the run starts.
      _subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
      _taskBarInfo.SetProgressSource(Progress);

      var computerData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      _baseServiceDataPath = Path.Combine(computerData, "Dorleren");

      // Start comes after every field is assigned, because OnRunAsync and
      // DefaultComputerInstallPath read them.
      Start();
    }

    public void Dispose() {
      _subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
    }

    /// <summary>
    /// Exceptions are caught here because an async void method would otherwise raise them on the
    /// synchronization context.
    /// </summary>
    public async void OnMessage(ReadOnlyOperationStatus message) {
      try {
        await ProcessOperationStatusAsync(message);
      }
      catch (Exception e) {
        Logger.Warn(e, "Failed to update progress.");
      }
    }

    protected override async Task<UpdateData> OnRunAsync(CancellationToken token) {
      // Started first and awaited last, so the run lasts at least MiniumExecutionTimeLong even
      // when the work finishes sooner.
      var timer = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);

      // Loads current statuses first so progress and _computerStatus reflect operations already
      // under way before any results are awaited.
      await InitializeOperationStatusAsync();

      ComputerInstallRequest computerDetails = null;

      var tasks = new List<Task<UpdateMapResponse>>();
      // One result request per device map token; they run at the same time.
      foreach (var item in _config.Tokens.Where(x => x.Type == OperationType.DeviceMapUpdate)) {
        var request = new OperationRequest { Token = item };
        tasks.Add(_operationService.GetMapUpdateResultAsync(request));
      }

      if (tasks.Any()) {
        await Task.WhenAll(tasks);

        // The transfer rate measured across all device map transfers is saved on the device
        // settings after every transfer has finished.
        _device.Settings.HistoricalTransferSpeed = Progress.AverageTransferRate;
        _deviceRepository.UpdateDeviceAsync(_device);
      }

      if (_config.Tokens.Any(x => x.Type == OperationType.ComputerMapUpdate)) {
        // Only the first computer map token is installed, even if the config holds more.
        var computerRequest = new OperationRequest {
          Token = _config.Tokens.First(x => x.Type == OperationType.ComputerMapUpdate)
        };

        var computerMapUpdateResult = await _operationService.GetComputerMapUpdateResultAsync(computerRequest);

        computerDetails = new ComputerInstallRequest {
          BundleName = computerMapUpdateResult.BundleName,
          InstallPath = _config.BaseCampPath,
          Language = LocaleHelper.GetDorlerenLocale(false),
          MsiPath = computerMapUpdateResult.MsiPath,
          TdbPath = computerMapUpdateResult.TdbPath,
          Token = _computerStatus.Token,
          LogKey = _computerStatus.LogKey,
          DisplayName = _computerStatus.DisplayName,
        };

        // Only the first unlock is used; with none, PartNumber stays empty and the completion
        // record below is skipped.
        var unlock = computerMapUpdateResult.Unlocks.FirstOrDefault();
        if (unlock != null) {
          computerDetails.UnitId = _device.UnitId;
          computerDetails.PartNumber = unlock.Key;
          computerDetails.UnlockCode = unlock.UnlockCode;
          computerDetails.Gma = unlock.Gma;
        }
        else {
          Logger.Warn("Unable to find unlock code");
        }

        try {
          // A failed install is logged and rethrown, so the run fails and no completion record is
          // written.
          await StartMsiInstallerAsync(computerDetails);
        }
        catch (Exception e) {
          Logger.Warn(e, "Failed computer install");
          throw;
        }
      }

      // Reads the device's completed-updates data store, builds a new store with this part number
      // added and writes it back for the connection.
      if (computerDetails != null && !string.IsNullOrWhiteSpace(computerDetails.PartNumber)) {
        var clientDataStore = new GetDataStoreRequest{
          Device = _device.Device,
          DataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates",
        };
        var currentDataStore = new Service.Device.DataStore((await _deviceService.GetDataStoreAsync(clientDataStore)).DataStore);

        var completedkeys = new[] { computerDetails.PartNumber }.ToList();
        var confirmationDataStore = new SetPerConnectionDataRequest{
          Device = _device.Device,
          DataStore = Dorleren.Omt.Service.Utility.DataStores.CreateCompletedUpdatesStore(currentDataStore, null, completedkeys),
        };
        await _deviceService.SetPerConnectionDataAsync(confirmationDataStore);
      }

      await timer;

      return new UpdateData();
    }

    /// <summary>
    /// Handler for subscribed status messages; failures are logged so one bad message does not stop
    /// later ones.
    /// </summary>
    private async Task OnOperationStatusMessageAsync(OperationStatusMessage message) {
      var operationStatus = message.OperationStatus;
      try {
        await ProcessOperationStatusAsync(operationStatus);
      }
      catch (Exception e) {
        Logger.Warn(e, "Failed to update progress.");
      }
    }

    private async Task InitializeOperationStatusAsync() {
      var opRequest = new GetOperationStatusesRequest {
        Tokens = _config.Tokens.ToList(),
      };

      // Queried synchronously for all config tokens; null entries in the result are skipped.
      var result = _operationService.GetOperationStatuses(opRequest);
      foreach (var status in result.OperationStatuses) {
        if (status != null) {
          await ProcessOperationStatusAsync(status);
        }
      }
    }

    /// <summary>
    /// Shared path for live and initial statuses; statuses for another unit ID or for non-map
    /// operations are dropped.
    /// </summary>
    private async Task ProcessOperationStatusAsync(IOperationStatus status) {
      if (Convert.ToUInt32(status.Token.ClientId) != _device.UnitId) {
        return;
      }

      if (status.Type != OperationType.DeviceMapUpdate && status.Type != OperationType.ComputerMapUpdate) {
        return;
      }

      OnWaitingForDeviceStatus(status, _navigationService, _notConnectedViewModelFactory);

      // Later computer-map statuses do not replace the first one kept here.
      if (status.Type == OperationType.ComputerMapUpdate && _computerStatus == null) {
        _computerStatus = status;
      }

      // Every status that passes the filters updates the progress aggregator, which also drives
      // the task bar progress.
      await Progress.UpdateProgressAsync(status);
    }

    /// <summary>
    /// Install to the designated install path
    /// </summary>
    private async Task StartMsiInstallerAsync(ComputerInstallRequest installDetails) {
      // Runs on a worker thread so waiting for msiexec does not block the caller.
      await Task.Run(async () => {
        var msiPath = installDetails.MsiPath;
        var tdbPath = installDetails.TdbPath;
        var bundleName = installDetails.BundleName;
        var installPath = installDetails.InstallPath;
        var restorePath = installDetails.RestorePath;
        var language = installDetails.Language;

        // get path root from argument (ie: C:\Users, this is first part of string, always the same)
        var wixDriveInfo = Path.GetPathRoot(new FileInfo(msiPath).FullName);
        // The working directory is the root of the MSI path, for example C:\ for C:\Temp\map.msi.
        try {
          // An empty or whitespace path falls back to DefaultComputerInstallPath.
          if (string.IsNullOrWhiteSpace(installPath)) {
            installPath = DefaultComputerInstallPath;
          }

          var process = new Process();
          process.StartInfo.FileName = "msiexec.exe";
          process.StartInfo.WorkingDirectory = wixDriveInfo;
          // Quotes are removed from each value before it is wrapped in quotes, so a stray quote
          // cannot split the argument; a.msi to an empty install path gives /i "a.msi"
          // TARGETDIR="…\Maps\" /passive LANG=… ALLUSERS=1.
          process.StartInfo.Arguments = "/i \"" + StripQuotes(msiPath) + "\" TARGETDIR=\"" + StripQuotes(installPath) +
                                        "\" /passive LANG=" + StripQuotes(language) + " ALLUSERS=1";
          process.StartInfo.Verb = "runas";
          process.StartInfo.UseShellExecute = false;
          process.EnableRaisingEvents = true;

          Logger.Info("UpdateMapVM Install to Computer MSI process - Starting");

          process.Start();
          process.WaitForExit();

          // Exit codes 0, 1641 and 3010 count as success; any other code throws and skips the TDB
          // and unlock steps.
          if (process.ExitCode.Equals(0) || process.ExitCode.Equals(1641) || process.ExitCode.Equals(3010))
            Logger.Info($"UpdateMapVM Install to Computer MSI process succeeded with ExitCode:{process.ExitCode}");
          else
            throw new Exception($"UpdateMapVM Install to Computer MSI process failed with ExitCode:{process.ExitCode}");

          Logger.Info($"msi has exited. Exit time: {process.ExitTime}, Exit code: {process.ExitCode}, Elapsed time: {Math.Round((process.ExitTime - process.StartTime).TotalMilliseconds)}");


          // Update the write time on the tdb file, if one exists
          tdbPath = PathUtil.SafeCombine(tdbPath, "");
          // Keeps the part of the TDB path after "IMG\" and places it under the install path, so
          // …\IMG\Sub\map.tdb becomes <installPath>\Sub\map.tdb.
          var updateDir = Path.Combine(installPath, tdbPath.Substring(tdbPath.IndexOf(@"IMG\") + 4).Trim());
          // The attributes are reset to Normal before the write time is changed, so a read-only
          // TDB file can still be touched.
          if (!string.IsNullOrEmpty(updateDir) && File.Exists(updateDir)) {
            Logger.Info("Updating TDB file write time.");
            File.SetAttributes(updateDir, FileAttributes.Normal);
            File.SetLastWriteTime(updateDir, DateTime.Now);
          }

          // Unlocks are written only after a successful install.
          WriteUnlocksToComputer(installDetails);
        }
        catch (Exception ex) {
          // Logged and rethrown, so StartMsiInstallerAsync's caller sees the failure.
          Logger.Info($"Failed during install to computer: {ex}");
          throw;
        }
        finally {
          // Restore the sending device bundle install path (if we altered it to a temporary install location)
          if (!string.IsNullOrEmpty(restorePath)) {
            Logger.Info("Restoring bundle install path to " + restorePath);
            var key = Registry.LocalMachine.CreateSubKey(InstalledKeyPath);
            key?.SetValue(bundleName, restorePath);
          }
        }
      });
    }

    /// <summary>
    /// Returns null for null input instead of throwing.
    /// </summary>
    private static string StripQuotes(string value) {
      return value?.Replace("\"", string.Empty);
    }

    /// <summary>
    /// Logs the exit time, exit code and elapsed milliseconds of _process, marshalled onto the UI
    /// dispatcher thread.
    /// </summary>
    private void ProcessOnExited(object sender, EventArgs e) {
      Application.Current.Dispatcher.Invoke(() => {
        Logger.Info($"msi has exited. Exit time: {_process.ExitTime}, Exit code: {_process.ExitCode}, Elapsed time: {Math.Round((_process.ExitTime - _process.StartTime).TotalMilliseconds)}");
      });
    }

    /// <summary>
    /// Appends an unlock code to the computer unlocks file in the Maps directory of the user's application data.
    /// </summary>
    /// <param name="installDetails"> Contains the UnlockCode and UnitID necessary to create the unlock. </param>
    private void WriteUnlocksToComputer(ComputerInstallRequest installDetails) {
      // Creates the maps folder before the unlock file is read or saved.
      if (!Directory.Exists(Path.GetDirectoryName(ComputerUnlockFilePath))) {
        Directory.CreateDirectory(Path.GetDirectoryName(ComputerUnlockFilePath));
      }

      var description = $"unitID = {installDetails.UnitId}";
      var xns = @"http://www.vendor.example/xmlschemas/UnlockCodes/v1";
      XElement doc;

      // An existing file is loaded with DTD processing ignored and no resolver, and its default
      // namespace is reused so new entries match the entries already there.
      if (File.Exists(ComputerUnlockFilePath)) {
        var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true };
        using (var reader = XmlReader.Create(ComputerUnlockFilePath, readerSettings)) {
          doc = XElement.Load(reader);
        }
        xns = doc.GetDefaultNamespace().NamespaceName;
      }
      else {
        // With no file yet, a new List root is created in the default namespace.
        doc = new XElement(XName.Get("List", xns));
      }

      var xUnlockRoot = new XElement(XName.Get("Unlock", xns));
      var xUnlockCode = new XElement(XName.Get("Code", xns));
      var xDescription = new XElement(XName.Get("Description", xns));

      // A missing unlock code or GMA only logs a warning; the entry is still appended, with an
      // empty Code element when the code is null.
      if (string.IsNullOrWhiteSpace(installDetails.UnlockCode)) {
        Logger.Warn("No unlock code found in the installDetails");
      }
      if (installDetails.Gma == null || installDetails.Gma.Length == 0) {
        Logger.Warn("No GMA found in the installDetails");
      }

      xUnlockCode.Value = installDetails.UnlockCode ?? string.Empty;
      xDescription.Value = description;

      xUnlockRoot.Add(xUnlockCode);
      xUnlockRoot.Add(xDescription);
      // Each call appends a new Unlock entry without checking for an existing one for the same
      // unit.
      doc.Add(xUnlockRoot);

      doc.Save(ComputerUnlockFilePath);

      // Each non-empty GMA gets its own file with a new GUID name, so earlier files are never
      // overwritten.
      if (installDetails.Gma != null && installDetails.Gma.Length > 0) {
        File.WriteAllBytes(Path.Combine(ComputerMapsPath, $"{Guid.NewGuid()}.gma"), installDetails.Gma);
      }
    }
  }
}

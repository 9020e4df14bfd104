/*
 * Runs one of three map operations and shows their progress: an install-all flow built from an
 * update config, an install to the computer, or a given list of map requests. The constructor
 * keeps whichever optional argument is set and calls Start last; OnRunAsync then picks a flow,
 * checking config first, then the computer request, then the map list. A 100 ms dispatcher timer
 * copies the active operation's progress into Progress, and each flow stops the timer and unhooks
 * its handler in a finally block. Canceled operations navigate back to the device dashboard; the
 * my-maps and computer flows also post a success or error banner before leaving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using DeviceManagement;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates;
using Dorleren.Omt.Express.Wizard;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.UniversalMaps;
using Networking.Omt.Dto.UnitService;
using NLog;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
using StorageLocation = DeviceManagement.StorageLocation;
using Operations;
using Operations.Map;

namespace Dorleren.Omt.Express.UI.OptionalMaps.Installation
{
	public class UniversalMapProgressViewModel : AsyncCompletable<UpdateData>, INavigateAware
	{
		private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		private readonly IClientDevice m_device;
		private readonly INavigationService m_navService;
		private readonly INotificationManager m_notificationManager;
		/// <summary>
		/// Only read by the my-maps flow, which runs when both config and computer request are
		/// null.
		/// </summary>
		private readonly IEnumerable<UniversalMapRequest> _universalMapUpdates;
		private readonly UniversalMapComputerInstallOperationRequest m_computerInstallRequest;
		private readonly UniversalMapUpdateOperation.Factory m_universalUpdateFactory;
		private readonly UniversalMapComputerInstallOperation.Factory m_computerInstallFactory;
		/// <summary>
		/// Builds the modal listing failed maps; the my-maps flow uses its answer to decide whether
		/// to retry.
		/// </summary>
		private readonly Func<List<UniversalMapRequest>, OptionalMapsTransferErrorViewModel> m_optionalMapsTransferErrorVMFactory;

		private readonly UpdateConfig m_config;
		/// <summary>
		/// Created in the constructor only when a computer install request is given; otherwise it
		/// stays null, which the tick handler's fallback chain relies on.
		/// </summary>
		private readonly UniversalMapComputerInstallOperation m_installOperation;
		private readonly DispatcherTimer _progressTimer;
		private readonly IUnitService _unitService;
		/// <summary>
		/// Set only while a universal map update runs and reset to null in each flow's finally
		/// block; Cancel and the tick handler read it.
		/// </summary>
		private UniversalMapUpdateOperation _operation;

		public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

		public UniversalMapProgressViewModel(IClientDevice device,
			INavigationService navService,
			INotificationManager notificationManager,
			IUnitService unitService,
			Func<List<UniversalMapRequest>, OptionalMapsTransferErrorViewModel> optionalMapsTransferErrorVMFactory,
			UniversalMapUpdateOperation.Factory universalUpdateFactory,
			UniversalMapComputerInstallOperation.Factory computerInstallFactory,
			IEnumerable<UniversalMapRequest> universalMapUpdates = null,
			UpdateConfig config = null,
			UniversalMapComputerInstallOperationRequest computerInstallRequest = null)
		{
			// At least one source is required; if several are set, OnRunAsync uses config first,
			// then the computer request.
			if (universalMapUpdates == null && config == null && computerInstallRequest == null)
			{
				throw new ArgumentException($"universal map progress must contain a " +
					$"mapUpdateRequest, computerInstallRequest, or an updateConfig");
			}

			_universalMapUpdates = universalMapUpdates;
			m_config = config;
			m_computerInstallRequest = computerInstallRequest;
			m_device = device ?? throw new ArgumentNullException(nameof(device));
			m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
			m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
			m_universalUpdateFactory = universalUpdateFactory ?? throw new ArgumentNullException(nameof(universalUpdateFactory));
			m_computerInstallFactory = computerInstallFactory ?? throw new ArgumentNullException(nameof(computerInstallFactory));
			_unitService = unitService;

			// Polls roughly ten times a second; it only runs while a flow is active.
			_progressTimer = new DispatcherTimer
			{
				Interval = TimeSpan.FromMilliseconds(100),
			};
			_progressTimer.Tick += _progressTimer_Tick;

			if (m_computerInstallRequest != null)
			{
				m_installOperation = m_computerInstallFactory(m_computerInstallRequest);
			}

			m_optionalMapsTransferErrorVMFactory = optionalMapsTransferErrorVMFactory ?? throw new ArgumentNullException(nameof(optionalMapsTransferErrorVMFactory));

			CancelCommand = new RelayCommand(Cancel);

			// A null config makes the comparison false, so no step title. With CurrentStepGroup 0
			// and TotalStepGroups 3, the format receives 1 and 3.
			if (config?.TotalStepGroups > 1)
			{
				Title =
					 string.Format(Properties.Resources.StepTitleFormat, config.CurrentStepGroup + 1,
					config.TotalStepGroups, Properties.Resources.UpdatingMaps);
				ShowStepTitle = true;
			}
			else
			{
				ShowStepTitle = false;
			}

			// Called last so every field and command exists before the operation begins.
			Start();
		}

		public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
		{
			return true;
		}

		public string Title { get; }
		public bool ShowStepTitle { get; }

		public bool CanGoBack => false;
		public bool CanGoBackToRoot => false;

		public ICommand CancelCommand { get; }
		private bool _cancelRequested;
		public bool CancelRequested
		{
			get => _cancelRequested;
			private set => Set(ref _cancelRequested, value, nameof(CancelRequested));
		}

		private OperationProgress _progress;
		public OperationProgress Progress
		{
			get => _progress;
			private set => Set(ref _progress, value, nameof(Progress));
		}

		/// <summary>
		/// Always returns an empty UpdateData; failures reach the caller only as exceptions thrown
		/// by the flows.
		/// </summary>
		protected override async Task<UpdateData> OnRunAsync(CancellationToken cancellationToken)
		{
			if (m_config != null)
			{
				await HandleInstallAllFlow();
			}
			else if (m_computerInstallRequest != null)
			{
				await HandleInstallToComputer();
			}
			else
			{
				// The constructor check guarantees this list is non-null when neither config nor
				// computer request is set.
				await HandleMyMapsFlow(_universalMapUpdates.ToArray());
			}

			return new UpdateData();
		}

		/// <summary>
		/// Builds one request per map in the config. The request updates whichever storage holds
		/// the map's largest file that the device recognises.
		/// </summary>
		private async Task HandleInstallAllFlow()
		{
			var updateList = new List<UniversalMapRequest>();
			UnitDisplayInfo unitDisplayInfo;

			unitDisplayInfo = await _unitService.GetUnitDisplayInfoAsync(((IDeviceInfo)m_device.Device).FirmwarePartNumber);
			var deviceManager = DeviceManagementInterop.GetDeviceManager(m_device.UnitId);

			// The SD card is only probed when the unit reports an expansion type.
			var isSdSupported = unitDisplayInfo.ExpansionType != ExpansionType.None;
			var deviceXml = DeviceXmlUtil.Serializer.Deserialize(((IDevice)m_device.Device).DeviceXml);

			// Update files with version 0.0 are excluded, so only part numbers of entries with any
			// other version go into the lookup set.
			var paritialUpdateVersion = new System.Version(0, 0);

			var updateFilePartNumbers = deviceXml.MassStorageMode.UpdateFiles
				 .Where(i => i.Version != paritialUpdateVersion).Select(i => i.PartNumber).ToHashSet();

			// The file name to part number mapping needs to be retrieved from capabilities, since there is no way of knowing
			// this from the product map json. We assume here that the file name and part numbers are unique for a 
			// given update file across all available maps. 
			foreach (var map in m_config.UniversalMapUpdates)
			{
				// Stays UpdateInternal when no matching file is found, or when the file exists in
				// neither location.
				var mapAction = MapAction.UpdateInternal;

				// Picks the largest file whose part number the device lists; returns null when
				// none match.
				var largestFile = map.FilesToRemove
					 .OrderByDescending(i => i.SizeInBytes)
					 .FirstOrDefault(i => updateFilePartNumbers.Contains(i.PartNumber));

				if (largestFile != null)
				{
					// Internal storage is checked first, so a file present on both storages yields
					// UpdateInternal.
					if (await deviceManager.FileExistsAsync(largestFile.FileName, StorageLocation.Internal))
					{
						mapAction = MapAction.UpdateInternal;
					}
					else if (isSdSupported && await deviceManager.FileExistsAsync(largestFile.FileName, StorageLocation.Sd))
					{
						mapAction = MapAction.UpdateRemovable;
					}
				}

				var installOption = map.GetPreferredInstallOption();
				var mapRequest = new UniversalMapRequest(map, installOption, mapAction);

				updateList.Add(mapRequest);
			}

			// Assigned before the timer starts so the first tick already reads this operation.
			_operation = m_universalUpdateFactory(updateList.ToArray());

			try
			{
				_progressTimer.Start();
				await _operation.RunAsync();

				if (_operation.Status == OperationStatus.Canceled)
				{
					NavigateBack();
					return;
				}

				// Any failed map becomes an exception. In this flow it is logged and rethrown
				// without a banner or navigation.
				if (_operation.Result.FailedMaps.Any())
				{
					throw new Exception("Failed to install all maps.");
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "Failed universal map operation while in the InstallAll/ReinstallFlow progress view");
				throw;
			}
			finally
			{
				// Unhooking the handler keeps later ticks from reading the nulled operation.
				_progressTimer.Stop();
				_progressTimer.Tick -= _progressTimer_Tick;
				_operation = null;
			}
		}

		/// <summary>
		/// Runs the given requests; when some fail and the user accepts the error modal, it
		/// recurses with only the failed ones. For example, with 5 maps of which 2 fail, the retry
		/// runs 2 maps, and a clean retry ends with the success banner.
		/// </summary>
		private async Task HandleMyMapsFlow(UniversalMapRequest[] maps)
		{
			try
			{
				_operation = m_universalUpdateFactory(maps);
				_progressTimer.Start();

				await _operation.RunAsync();

				if (_operation.Status == OperationStatus.Canceled)
				{
					NavigateBack();
					return;
				}

				if (_operation.Result.FailedMaps.Any())
				{
					// A false modal result means the user declined the retry, so the flow ends
					// with the error banner.
					if (!m_navService.ShowModal(m_optionalMapsTransferErrorVMFactory(_operation.Result.FailedMaps)))
					{
						NavBackWithBanner(false);
						return;
					}

					await HandleMyMapsFlow(_operation.Result.FailedMaps.ToArray());
				}
				else
				{
					NavBackWithBanner(true);
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "Failed universal map operation while in the MyMapsFlow progress view");
				NavBackWithBanner(false);
				throw;
			}
			finally
			{
				_progressTimer.Stop();
				_progressTimer.Tick -= _progressTimer_Tick;
				_operation = null;
			}
		}

		/// <summary>
		/// Only a Succeeded status gives the success banner; any other status, canceled included,
		/// gives the error banner. _operation stays null here, so Cancel falls through to its
		/// cannot-cancel message.
		/// </summary>
		private async Task HandleInstallToComputer()
		{
			try
			{
				_progressTimer.Start();
				await m_installOperation.RunAsync();
				NavBackWithBanner(m_installOperation.Status == OperationStatus.Succeeded);
			}
			catch (Exception e)
			{
				Logger.Error(e, "Failed isntall to computer operation for UniversalMap\n");
				NavBackWithBanner(false);
				throw;
			}
			finally
			{
				_progressTimer.Stop();
				_progressTimer.Tick -= _progressTimer_Tick;
			}
		}

		private void _progressTimer_Tick(object sender, EventArgs e)
		{
			// Prefers the universal update, then the computer install; with neither, it publishes
			// a progress whose four arguments are all null.
			Progress = _operation?.GetProgress() ?? m_installOperation?.GetProgress() ?? new OperationProgress(null, null, null, null);
		}

		/// <summary>
		/// The banner is tied to the device's unit id and queued before navigating away.
		/// </summary>
		private void NavBackWithBanner(bool isSuccess)
		{
			NotificationBanner banner;
			if (isSuccess)
			{
				banner = NotificationBanner.CreateDeviceNotification(
				NotificationType.WorkStatus,
				NotificationDisplayType.Success,
				Properties.Resources.MapChangesCompleted,
				m_device.UnitId);
			}
			else
			{
				banner = NotificationBanner.CreateDeviceNotification(
				NotificationType.WorkStatus,
				NotificationDisplayType.Error,
				Properties.Resources.MapChangesFailed,
				m_device.UnitId);
			}

			m_notificationManager.AddNotification(banner);

			NavigateBack();
		}

		private void NavigateBack()
		{
			m_navService.GoBackToType(NavigationArgs.NonUser, typeof(DeviceDashboardViewModel));
		}

		/// <summary>
		/// Does nothing once cancellation is already requested. Otherwise it asks for confirmation
		/// when the operation can be canceled, and shows a cannot-cancel message when there is no
		/// operation, it cannot be canceled, or Cancel() reports failure.
		/// </summary>
		private void Cancel()
		{
			if (_operation?.CancellationToken.IsCancellationRequested == true)
			{
				return;
			}

			if (_operation?.CanCancel == true)
			{
				// The first option is "do not cancel"; a true result returns and leaves the
				// operation running.
				if (m_navService.ShowModal(MessageViewModel.CreateMultiOptionMessage(
					Properties.Resources.CancelMapUpdateTitle,
					Properties.Resources.CancelMapUpdateBody,
					Properties.Resources.NoDoNotCancel,
					Properties.Resources.YesCancel)))
				{
					return;
				}

				// CancelRequested is set only when the operation accepts the cancel request.
				if (_operation.Cancel())
				{
					CancelRequested = true;
					return;
				}
			}

			m_navService.ShowModal(MessageViewModel.CreateSingleOptionMessage(
				Properties.Resources.UnableToCancelUpdateTitle,
				Properties.Resources.UnableToCancelUpdateBody,
				Properties.Resources.OkButton));
		}
	}
}

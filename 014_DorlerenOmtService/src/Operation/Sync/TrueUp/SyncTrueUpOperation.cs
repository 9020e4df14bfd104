/*
 * Delivers sync adjustment files from the device's Connect queue to the device. It first waits for
 * an optional prerequisite task, then polls for a check-back message up to three times. ANT
 * devices get the check-back written straight to them; other devices wait until its parsed
 * callback time and poll again. Afterwards it looks for a true-up message, downloads it to a
 * temporary local file, acknowledges it and copies it to the device. Every phase reports through
 * one shared OperationStatus, and download or write failures surface as a SyncTrueUpException
 * tagged check-back or true-up.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Progress;
using NLog;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Networking.SyncServices;
using Networking.Connect;
using Networking.DownloadServices;
using DeviceManagement.Ant;

namespace Dorleren.Omt.Service.Operation.Sync.TrueUp
{
	public class SyncTrueUpOperation : OperationBase<bool>
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// These values are matched against a queue item's MessageType, and they also decide which
		/// TrueUpErrorType a failure reports.
		/// </summary>
		private const string CheckBackFileType = "check_back";
		private const string TrueUpFileType = "true_up";

		private readonly IUpdateService m_updateService;
		private readonly IDeviceIO m_deviceIo;
		private readonly IDevice m_device;
		private readonly string m_syncPath;
		private readonly OperationStatus m_status;
		private readonly IProgress<IOperationStatus> m_progress;
		/// <summary>
		/// May be null, in which case nothing is awaited before the work starts.
		/// </summary>
		private readonly Task m_requisiteOperation;

		private readonly Lazy<ISyncDownloadService> _syncDownloadService;
		private readonly Lazy<Networking.Connect.IDeviceService> _connectDeviceService;
		/// <summary>
		/// May be null; every use goes through the null-conditional operator.
		/// </summary>
		private readonly ITelemetryClient m_telemetry;
		private readonly IAntDeviceService _antDeviceService;

		public SyncTrueUpOperation(
			SyncTrueUpOperationRequest request,
			Service.Device.IDeviceService deviceService,
			IUpdateService updateService,
			ITelemetryClient telemetry,
			IDeviceIO deviceIo,
			IAntDeviceService antDeviceService,
			Lazy<ISyncDownloadService> syncDownloadService,
			Lazy<Networking.Connect.IDeviceService> connectDeviceService)
			: base(request.Device, deviceService, OperationType.SyncTrueUp)
		{
			if (request.Device == null)
				throw new ArgumentException("request.Device can not be null");

			if (deviceService == null)
				throw new ArgumentNullException("deviceService");

			if (updateService == null)
				throw new ArgumentNullException("updateService");

			if (deviceIo == null)
				throw new ArgumentNullException("deviceIo");

			m_updateService = updateService;
			m_deviceIo = deviceIo;
			m_device = request.Device;
			// The root for downloaded files, as a "Sync" folder under the per-device path keyed by
			// UnitID.
			m_syncPath = Path.Combine(Util.NonVol.GetDevicePath(m_device.UnitID), "Sync");
			m_progress = request.Progress;
			m_requisiteOperation = request.RequisiteTask;
			_antDeviceService = antDeviceService;

			_syncDownloadService = syncDownloadService;
			_connectDeviceService = connectDeviceService;
			m_telemetry = telemetry;

			m_status = new OperationStatus(Token, OperationType.SyncTrueUp, "Sync TrueUp");
		}

		protected override async Task<bool> RunAsync(CancellationToken cancelToken)
		{
			// Cleared only in the catch, so the finally block reports Failed exactly when an
			// exception escapes.
			bool success = true;
			try
			{
				m_telemetry?.TrackOperation(Token, Shared.Analytics.OperationState.Started, m_device);
				await WaitForRequisiteOperationAsync();

				// Download handling
				SyncAdjustmentFile syncCheckBackFile = null;

				// The loop ends early when no check-back is found or an ANT device is served.
				// Otherwise it runs at most three download-and-wait rounds before the true-up
				// step.
				for (var i = 0; i < 3; i++)
				{
					// download checkback
					syncCheckBackFile = await DownloadAdjustmentFileAsync(CheckBackFileType);

					// A null result means no matching queue item or no URI. In that case
					// syncCheckBackFile is null, and the true-up download starts with no cached
					// queue.
					if (string.IsNullOrWhiteSpace(syncCheckBackFile?.LocalPath))
						break;

					var checkBackCallbackTime = new FitParsingUtil().ParseAdjustmentFile(syncCheckBackFile.LocalPath);
					Logger.Info($"TrueUp Checkback Time: {checkBackCallbackTime}");

					if (m_device.IsAnt())
					{
						await WriteAdjustmentFileAsync(syncCheckBackFile, CheckBackFileType);
						return true;
					}

					// The local check-back copy is deleted before the wait because non-ANT devices
					// never receive it.
					CleanupAdjustmentFile(syncCheckBackFile.LocalPath);
					await HandleTrueUpDelayAsync(checkBackCallbackTime);
				}

				// This step is reached after a break or after three check-back rounds.
				var syncTrueUpFile = await DownloadAdjustmentFileAsync(TrueUpFileType, syncCheckBackFile);
				if (string.IsNullOrWhiteSpace(syncTrueUpFile?.LocalPath))
					return true;

				await WriteAdjustmentFileAsync(syncTrueUpFile, TrueUpFileType);
				return true;
			}
			catch (Exception e)
			{
				success = false;
				m_telemetry?.TrackHandledException(e, Token, m_device);
				throw;
			}
			finally
			{
				m_telemetry?.TrackOperation(Token, success ? Shared.Analytics.OperationState.Succeeded : Shared.Analytics.OperationState.Failed, m_device);
			}
		}

		private async Task WriteAdjustmentFileAsync(SyncAdjustmentFile syncAdjFile, string adjMessageType)
		{
			TimeSpan keepAliveTimeSpan = TimeSpan.FromSeconds(30);
			// The WaitingForResource phase is reported only if the resource is not already held.
			// An acquisition that completes at once goes straight to Copying.
			var acquireTask = WhenAcquiredAsync();
			if (!acquireTask.IsCompleted)
			{
				m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
			}
			await acquireTask;

			m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
			try
			{
				if (m_device.IsAnt())
				{
					// For ANT devices, keep-alive is switched on for 30 seconds around the
					// transfer. The finally block turns it off again on every path.
					_antDeviceService.KeepAlive(true, keepAliveTimeSpan);
				}
				WriteAdjFileToDevice(syncAdjFile);
				if (m_device.IsAnt())
				{
					_antDeviceService.KeepAlive(false, keepAliveTimeSpan);
				}
				ReleaseResource();
				CleanupAdjustmentFile(syncAdjFile.LocalPath);
			}
			catch (Exception e)
			{
				Logger.Error(e, "Error writing adjustment file to device");
				var errorType = adjMessageType == CheckBackFileType ? TrueUpErrorType.CheckBack : TrueUpErrorType.TrueUp;
				// Any failure, including a device-path lookup or transfer IOException, is rethrown
				// as a SyncTrueUpException typed by adjMessageType.
				throw new SyncTrueUpException(errorType);
			}
			finally
			{
				if (m_device.IsAnt())
				{
					_antDeviceService.KeepAlive(false, keepAliveTimeSpan);
				}
			}
		}

		private async Task WaitForRequisiteOperationAsync()
		{
			// Requisite task needs to be completed before continuing
			if (m_requisiteOperation != null)
			{
				if (!m_requisiteOperation.IsCompleted)
				{
					m_status.SetPhase(Phase.WaitingForRequisiteOperations).ReportTo(m_progress);
				}

				// Awaiting the task rethrows its exception if it faulted, which fails this
				// operation.
				await m_requisiteOperation;
			}
		}

		private async Task HandleTrueUpDelayAsync(DateTime callbackTime)
		{
			TimeSpan callbackOffset = callbackTime - DateTime.UtcNow;
			int maxWaitDurationMS = 90000;
			int segments = 10;
			// A callback time that is now or already past skips the wait and its progress reports
			// entirely.
			if (callbackOffset.TotalMilliseconds <= 0)
			{
				return;
			}

			int subWaitMS;
			// Offsets of 300000 ms or more wait 10 × 9000 ms, which is 90 s in total. Shorter
			// offsets are split evenly: 120000 ms becomes 10 × 12000 ms, so the whole offset is
			// waited.
			if (callbackOffset.TotalMilliseconds >= 300000)
			{
				subWaitMS = maxWaitDurationMS / segments;
			}
			else
			{
				subWaitMS = (int)callbackOffset.TotalMilliseconds / segments;
			}
			TimeSpan delayTimeSpan = TimeSpan.FromMilliseconds(subWaitMS);

			m_status.SetPhase(Phase.Preparing).ReportTo(m_progress);
			for (int i = 1; i <= segments; i++)
			{
				await Task.Delay(delayTimeSpan);
				// i * segments gives 10, 20 … 100 percent because segments is 10.
				var step = new TransferProgressPercentage(i * segments);
				m_status.UpdatePhaseProgress(Phase.Preparing, step).ReportTo(m_progress);
			}
		}

		private async Task<SyncAdjustmentFile> DownloadAdjustmentFileAsync(
			string adjMessageType,
			SyncAdjustmentFile inputAdjFile = null)
		{
			var adjustmentFile = new SyncAdjustmentFile
			{
				QueueResponse = inputAdjFile?.QueueResponse
			};

			// A null queue item means there is nothing of this type to download, so no phase is
			// reported and no directory is created.
			var queueItem = await GetAdjustmentQueueMessageAsync(adjMessageType, adjustmentFile);
			if (queueItem == null)
				return null;

			var adjustmentUri = GetAdjustmentUri(queueItem);
			if (adjustmentUri == null)
				return null;

			m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);

			// Setup Local Path
			var localDir = PathUtil.SafeCombine(
				m_syncPath, "Download", queueItem.DeviceDataType);
			// The local file is <sync>/Download/<DeviceDataType>/<random name>. The GUID below
			// becomes the file name stem on the device.
			var localPath = PathUtil.SafeCombine(localDir, Path.GetRandomFileName());

			adjustmentFile.LocalPath = localPath;
			adjustmentFile.DataTypeName = queueItem.DeviceDataType;
			adjustmentFile.DeviceFileName = Guid.NewGuid().ToString();

			// Make sure local directory exists
			var directoryName = Path.GetDirectoryName(localPath);
			if (string.IsNullOrWhiteSpace(directoryName))
				throw new DirectoryNotFoundException(localPath);

			// This call sits outside the try block, so a directory failure propagates unwrapped
			// rather than as a SyncTrueUpException.
			Directory.CreateDirectory(directoryName);

			try
			{
				var response = await _syncDownloadService.Value.DownloadFileAsync(adjustmentUri);

				response.EnsureAuthorized();
				response.ThrowIfError();

				File.WriteAllBytes(localPath, response.RawBytes);

				// A failed acknowledgement is only logged. The downloaded file is still returned
				// and written.
				try
				{
					await _connectDeviceService.Value.AckDownloadAsync(queueItem.MessageId);
				}
				catch (Exception e)
				{
					Logger.Warn(e, $"TrueUp failed to notify Connect that messageID {queueItem.MessageId} was received by device");
				}

				return adjustmentFile;
			}
			catch (Exception e)
			{
				Logger.Warn(
					e, $"Error pulling {adjMessageType} file from queue for device: {m_device.UnitID}");
				var error = adjMessageType == CheckBackFileType
					? TrueUpErrorType.CheckBack : TrueUpErrorType.TrueUp;

				throw new SyncTrueUpException(error);
			}
		}


		private async Task<IConnectQueueItem> GetAdjustmentQueueMessageAsync(
			string adjFileType,
			SyncAdjustmentFile inputAdjFile)
		{
			// The queue is fetched only when the file carries no cached response. Once an item is
			// found the cache is cleared, so a later lookup on the same object fetches again.
			if (inputAdjFile.QueueResponse == null)
				inputAdjFile.QueueResponse = await m_updateService.GetConnectQueueAsync(m_device);

			// find message type
			var adjQueueItem = inputAdjFile.QueueResponse.Queue.FirstOrDefault(
				q => q.DeviceDataType == Constants.FitDataTypes[FitDataType.Adjustment].FitName && q.MessageType == adjFileType);
			if (adjQueueItem != null)
				inputAdjFile.QueueResponse = null;

			return adjQueueItem;
		}

		private Uri GetAdjustmentUri(IConnectQueueItem trueUpQueueItem)
		{
			if (trueUpQueueItem == null)
				return default(Uri);

			// Relative message URLs are resolved against Overrides.SyncBaseUrl.
			return trueUpQueueItem.IsUrlAbsolute
				? new Uri(trueUpQueueItem.MessageUrl)
				: new Uri(new Uri(Overrides.SyncBaseUrl), trueUpQueueItem.MessageUrl);
		}

		private void WriteAdjFileToDevice(SyncAdjustmentFile syncAdjFile)
		{
			var devicePath = GetDeviceFilePath(m_device, syncAdjFile);

			var tObject = TransferObject.CreateFileTransferObject(syncAdjFile.LocalPath, devicePath);
			// The aggregator's total is the local file's byte length. Each transfer callback feeds
			// completed bytes into it and reports Copying progress.
			var progressAggregator = new TransferProgressByteAggregator(new FileInfo(syncAdjFile.LocalPath).Length);

			try
			{
				m_deviceIo.TransferFile(m_device.MountPoint, tObject, x =>
				{
					progressAggregator.NotifyPartialProgress(x.Completed);

					m_status.UpdatePhaseProgress(Phase.Copying, progressAggregator).ReportTo(m_progress);
				});
			}
			catch (Exception e)
			{
				Logger.Warn(e, $"Failed writing true up file to device: {m_device.UnitID}");
				throw new IOException($"Failed writing true up file to device: {m_device.UnitID}", e);
			}
		}

		private string GetDeviceFilePath(IDevice device, SyncAdjustmentFile syncAdjFile)
		{
			DeviceDataType dataType = null;
			// The data-type group name is matched case-insensitively. Within it, the first entry
			// that accepts input to the unit and has a FilePath is chosen.
			var deviceType = device.DataTypes.FirstOrDefault(
				x => x.Key.Equals(syncAdjFile.DataTypeName, StringComparison.InvariantCultureIgnoreCase));
			if (deviceType != null)
				dataType = deviceType.FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.InputToUnit) && x.FilePath != null);

			if (dataType == null)
			{
				Logger.Warn($"Unsupported content type: {syncAdjFile.DataTypeName}, Device ID: {device.UnitID}");
				throw new IOException($"Unsupported content type: {syncAdjFile.DataTypeName}, Device ID: {device.UnitID}");
			}

			var devicePath = dataType.FilePath;
			var dataTypeName = dataType.FileBase;
			var dataTypeExtension = dataType.FileExtension;

			// With FileBase "ADJ" and extension "fit", the name becomes "ADJ_<guid>.fit". An empty
			// FileBase gives "<guid>.fit".
			var tFilename = string.IsNullOrEmpty(dataTypeName)
				? $"{syncAdjFile.DeviceFileName}.{dataTypeExtension}"
				: $"{dataTypeName}_{syncAdjFile.DeviceFileName}.{dataTypeExtension}";

			return Path.Combine(devicePath, tFilename);
		}

		/// <summary>
		/// Mutable holder passed between the download, write and cleanup steps. QueueResponse
		/// carries a fetched queue forward between lookups.
		/// </summary>
		private class SyncAdjustmentFile
		{
			public string LocalPath { get; set; }
			public string DataTypeName { get; set; }
			public string DeviceFileName { get; set; }
			public ConnectQueueResponse QueueResponse { get; set; }
		}

		private void CleanupAdjustmentFile(string localPath)
		{
			try
			{
				File.Delete(localPath);
			}
			catch (IOException ex)
			{
				Logger.Info(ex, "Failed to clean up SyncTrueUpOperation. Exception deleting file " + localPath + ".");
			}
		}
	}
}

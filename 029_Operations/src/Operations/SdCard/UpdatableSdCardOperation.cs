/*
 * Updates a device's SD card with the first map in an update response. It checks capacity,
 * activates the card's signed DorlerenDevice.bin with the update service, and deletes obsolete
 * files. DownloadAsync and TransferAsync then run concurrently, linked by an AsyncCollection: each
 * file is handed to the transfer side once its download finishes. After both complete, unlock
 * files are written and the new signed bin replaces the old one, in that order. The progress
 * groups only exist once ExecuteAsync reaches the download stage, so GetProgress reports nothing
 * before then.
 */
using DeviceManagement;
using Networking.DownloadManager;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.SdCardUpdateService;
using Nito.AsyncEx;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using Utilities;
using File = Networking.Omt.Dto.SdCardUpdateService.File;

namespace Operations.SdCard
{
	public class UpdatableSdCardOperation : Operation
	{
		/// <summary>
		/// This relative path is read from the volume before activation and overwritten as the
		/// final step.
		/// </summary>
		private const string DorlerenDeviceBinPath = "DorlerenDevice.bin";
		private readonly IDeviceService _deviceService;
		private readonly IDownloadManager _downloadManager;
		private readonly ISdCardUpdateService _sdCardUpdateService;
		private readonly IDevice _device;
		private readonly Networking.Omt.Dto.SdCardUpdateService.Map _sdMap;
		/// <summary>
		/// Both groups stay null until ExecuteAsync creates them, and GetProgress checks for that.
		/// </summary>
		private ProgressReporterGroup _downloadProgress;
		private ProgressReporterGroup _transferProgress;

		public UpdatableSdCardOperation(
			IDeviceService deviceService,
			IDownloadManager downloadManager,
    		ISdCardUpdateService sdCardUpdateService,
			IDevice device,
			SdCardUpdateResponse sdCardUpdateResponse)
        {
			_deviceService = deviceService;
			_downloadManager = downloadManager;
			_sdCardUpdateService = sdCardUpdateService;
			_device = device;
			// Only the first map is used. An empty Maps array throws here.
			_sdMap = sdCardUpdateResponse.Maps[0];
        }

		public OperationProgress GetProgress()
		{
			if (_downloadProgress == null || _transferProgress == null)
			{
				return new OperationProgress(null, null, 0, 0);
			}

			var downloadProgress = _downloadProgress.Get();
			var transferProgress = _transferProgress.Get();

			var overallPctComplete = (downloadProgress.GetPctComplete() + transferProgress.GetPctComplete()) / 2;
			// Until some bytes have moved, no percentage or ETA is reported rather than a zero.
			if (overallPctComplete == 0)
			{
				return new OperationProgress(null, null, 0, 0);
			}

			var downloadEta = downloadProgress.GetTimeLeft() ?? _downloadProgress.EstimatedDuration;
			var transferEta = transferProgress.GetTimeLeft() ?? _transferProgress.EstimatedDuration;
			var overallEta = downloadEta + transferEta;

			return new OperationProgress(
				overallPctComplete,
				overallEta,
				downloadProgress.Rate,
				transferProgress.Rate);
		}

        protected override async Task ExecuteAsync()
		{
			var volMgr = _deviceService.GetVolumeManager(_device);
			if (volMgr == null)
			{
				throw new OperationException($"No IVolumeManager found for {_device}");
			}

			// Each file must have exactly one File-type deliverable option, or Single throws.
			// Three files of 1000 bytes give 3000, which is compared with the capacity below.
			long totalBytes = _sdMap.Files.Sum(i => i.DeliverableOptions.Single(o => o.Type == UrlType.File).SizeInBytes);

			var capacity = await volMgr.GetCapacityAsync();
			if (totalBytes > (long)capacity)
			{
				throw new OperationException("SD card not large enough.");
			}

			byte[] signedSdCard;
			using (var binReadstream = await volMgr.OpenReadAsync(DorlerenDeviceBinPath))
			using (var memStream = new MemoryStream())
			{
				await binReadstream.CopyToAsync(memStream);
				signedSdCard = memStream.ToArray();
			}

			// The activation result supplies EmbeddedUnlocks for the transfer, plus Unlocks and
			// SignedSdCardBytes for the final writes.
			var activation = await _sdCardUpdateService.ActivateAsync(signedSdCard, _sdMap.Identifier);

			// Obsolete files are deleted before any download starts.
			foreach (var fileToRemove in _sdMap.FilesToRemove)
			{
				await volMgr.DeleteAsync(fileToRemove.FileName);
			}

			_downloadProgress = new ProgressReporterGroup(totalBytes, 10 * 1024.0 * 1024.0);
			// Both groups share the same total, so each phase counts the same bytes.
			_transferProgress = new ProgressReporterGroup(totalBytes, 5 * 1024.0 * 1024.0);

			var files = new AsyncCollection<File>();
			var downloadTask = DownloadAsync(files, volMgr);
			// The task is not awaited until WhenAll. If it faults, Cancel is called on the
			// operation.
			downloadTask.ContinueWith(_ => Cancel(), TaskContinuationOptions.OnlyOnFaulted);

			var transferTask = TransferAsync(files, activation.EmbeddedUnlocks, volMgr);
			transferTask.ContinueWith(_ => Cancel(), TaskContinuationOptions.OnlyOnFaulted);

			await Task.WhenAll(downloadTask, transferTask);

			// Unlock files are written only after every map file has been transferred.
			foreach (var unlock in activation.Unlocks)
			{
				using (var memStream = new MemoryStream(unlock.Data))
				using (var writeStream = await volMgr.OpenWriteAsync(unlock.FileName, (ulong)unlock.Data.Length))
				{
					await memStream.CopyToAsync(writeStream);
				}
			}

			// The signed bin is written last, after all files and unlocks are in place.
			using (var writeStream = await volMgr.OpenWriteAsync(DorlerenDeviceBinPath, (ulong)activation.SignedSdCardBytes.Length))
			{
				await writeStream.WriteAsync(activation.SignedSdCardBytes, 0, activation.SignedSdCardBytes.Length);
			}
		}

		/// <summary>
		/// Downloads files one at a time in map order. Each file is queued for transfer only after
		/// its download completes. If a download throws, CompleteAdding is not reached, and the
		/// consumer's wait then ends only through CancellationToken.
		/// </summary>
		private async Task DownloadAsync(AsyncCollection<File> files, IVolumeManager volMgr)
		{
			foreach (var file in _sdMap.Files)
			{
				var fileDeliverable = file.DeliverableOptions.Single(i => i.Type == UrlType.File);
				// The deliverable URL is resolved against the map's ForegroundPrimaryHost.
				var url = new Uri(new Uri(_sdMap.DownloadHosts.ForegroundPrimaryHost), fileDeliverable.Url);

				var localPath = GetDeliverableLocalPath(fileDeliverable);
				var downloadable = new Downloadable(url.GetTokenized(), fileDeliverable.SizeInBytes, fileDeliverable.Md5, localPath, _downloadProgress.GetReporter(fileDeliverable.SizeInBytes));
				await _downloadManager.DownloadFileAsync(downloadable, CancellationToken);

				await files.AddAsync(file);
			}

			files.CompleteAdding();
		}

		private async Task TransferAsync(AsyncCollection<File> files, EmbeddedUnlock[] unlocks, IVolumeManager volMgr)
		{
			// The loop ends once adding has completed and the queue is drained, or when
			// CancellationToken is cancelled.
			while (await files.OutputAvailableAsync(CancellationToken))
			{
				var file = await files.TakeAsync();

				var deliverable = file.DeliverableOptions.Single(i => i.Type == UrlType.File);
				var localPath = GetDeliverableLocalPath(deliverable);

				// open each write stream anew rather than leaving open for the entire duration
				using (var inStream = System.IO.File.OpenRead(localPath))
				using (var outStream = await volMgr.OpenWriteAsync(file.FileName, (ulong)deliverable.SizeInBytes))
				{
					var unlock = unlocks.SingleOrDefault(i => i.PartNumber == file.PartNumber);
					// At most one unlock may match a part number, or SingleOrDefault throws. Its
					// segments are keyed by offset, so duplicate offsets make ToDictionary throw
					// before any copying.
					if (unlock != null)
					{
						// if this file is unlocked with binary data, replace it at the right offsets
						using (var replaceStream = new OffsetReplaceStream(inStream, unlock.Segments.ToDictionary(i => i.Offset, i => i.Data)))
						{
							await replaceStream.CopyToAsync(outStream, CancellationToken, _transferProgress.GetReporter(deliverable.SizeInBytes));
						}
					}
					else
					{
						// transfer file
						await inStream.CopyToAsync(outStream, CancellationToken, _transferProgress.GetReporter(deliverable.SizeInBytes));
					}
				}
			}
		}

		/// <summary>
		/// The local file is named by the deliverable's MD5, so DownloadAsync and TransferAsync
		/// agree on the same path.
		/// </summary>
		private string GetDeliverableLocalPath(DeliverableOption deliverable)
		{
			return System.IO.Path.Combine(PathUtils.GetAppDataPath(), "maps", deliverable.Md5);
		}

		public delegate UpdatableSdCardOperation Factory(IDevice device, SdCardUpdateResponse sdCardUpdateResponse);
	}
}

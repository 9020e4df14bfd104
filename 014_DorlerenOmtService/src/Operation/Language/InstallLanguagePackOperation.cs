/*
 * Installs a language pack by running one child software-update operation per software part and
 * copying additional content files to the device. The constructor builds the children, all
 * reporting through one status aggregator over a shared status, and sizes the download and copy
 * progress. RunAsync starts the children, waits for the resource and a connected device, and
 * downloads software and additions in parallel. It then lets each child install in turn before
 * transferring the additions. Additions lacking a downloaded file or a device data type are
 * skipped with a warning.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Language;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Progress;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.Language
{
	public class InstallLanguagePackOperation : OperationBase<bool>
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Child operations keyed by part number; RunAsync looks them up again while walking
		/// SoftwareUpdates in order.
		/// </summary>
		private readonly IReadOnlyDictionary<string, UpdateSoftwareOperation> m_softwareOps;

		private readonly LanguagePackUpdate m_update;

		private readonly IDeviceIO m_io;

		private readonly IDeviceService m_deviceService;

		private readonly IFileDownloader m_fileDownloader;

		private readonly OperationStatus m_status;

		private readonly IProgress<IOperationStatus> m_progress;

		private readonly string m_logKey;

		public InstallLanguagePackOperation(Func<SoftwareOperationRequest, UpdateSoftwareOperation> softwareFactory, LanguagePackUpdate update, IDetailedDevice device, IDeviceIO io, IDeviceService deviceService, IFileDownloader fileDownloader, IProgress<IOperationStatus> progress)
			: base(device, deviceService, OperationType.LanguagePack, null, false)
		{
			if (softwareFactory == null)
			{
				throw new ArgumentNullException("softwareFactory");
			}
			if (update == null)
			{
				throw new ArgumentNullException("update");
			}
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}
			if (io == null)
			{
				throw new ArgumentNullException("io");
			}
			if (deviceService == null)
			{
				throw new ArgumentNullException("deviceService");
			}
			if (fileDownloader == null)
			{
				throw new ArgumentNullException("fileDownloader");
			}
			if (progress == null)
			{
				throw new ArgumentNullException("progress");
			}
			m_update = update;
			m_io = io;
			m_deviceService = deviceService;
			m_fileDownloader = fileDownloader;
			m_progress = progress;
			m_logKey = $"InstallLanguagePackOperation_{device.UnitID}_{update.UpdateKey}";
			m_status = new OperationStatus(base.Token, OperationType.LanguagePack, m_update.DisplayName, m_logKey);
			m_status.PreparationComplete = true;
			OperationStatusAggregator operationStatusAggregator = new OperationStatusAggregator(m_status, m_progress);
			Dictionary<string, UpdateSoftwareOperation> dictionary = new Dictionary<string, UpdateSoftwareOperation>();
			long totalSize = 0L;
			foreach (ISoftwareUpdate softwareUpdate in m_update.SoftwareUpdates)
			{
				// Every child shares operationStatusAggregator, so its progress flows into
				// m_status and m_progress; FailOnDisconnectedDevice is false, and the device
				// connection is awaited in RunAsync instead.
				SoftwareOperationRequest operationRequest = new SoftwareOperationRequest(new UpdateSoftwareRequest
				{
					Device = device,
					Update = softwareUpdate,
					FailOnDisconnectedDevice = false
				}, null, operationStatusAggregator);
				UpdateSoftwareOperation softwareOperation = softwareFactory(operationRequest);
				// Assigning by indexer means two software updates with the same part number leave
				// only the later operation in the map.
				dictionary[softwareUpdate.PartNumber] = softwareOperation;
				totalSize += softwareUpdate.Size();
			}
			// Additions with no size count as zero. Example: software sizes 100 and 50 plus
			// additions of 30 and unknown give 180 bytes, used as the 0-of-180 start for both
			// Downloading and Copying.
			totalSize += m_update.Additions.Sum((IAdditionalContent x) => x.Size).GetValueOrDefault();
			TransferProgressBytes initialProgress = new TransferProgressBytes(0L, totalSize, 0.0);
			m_status.UpdatePhaseProgress(Phase.Downloading, new PhaseProgress(Phase.Downloading, initialProgress));
			m_status.UpdatePhaseProgress(Phase.Copying, new PhaseProgress(Phase.Copying, initialProgress));
			m_softwareOps = dictionary;
		}

		protected override async Task<bool> RunAsync(CancellationToken cancelToken)
		{
			foreach (UpdateSoftwareOperation operation in m_softwareOps.Values)
			{
				// The returned tasks are not awaited here; each child's completion is awaited
				// later through WhenCompleteAsync.
				operation.StartAsync(cancelToken);
			}
			// Progress<T> posts this callback to the context captured at construction, so addition
			// download progress updates the shared status asynchronously.
			IProgress<ITransferProgress> additionaldownloadProgress = new Progress<ITransferProgress>(delegate(ITransferProgress p)
			{
				m_status.UpdatePhaseProgress(Phase.Downloading, p).ReportTo(m_progress);
			});
			Task acquiredTask = WhenAcquiredAsync();
			// WaitingForResource is reported only when the resource is not yet acquired.
			if (!acquiredTask.IsCompleted)
			{
				m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
			}
			await acquiredTask.ConfigureAwait(continueOnCapturedContext: false);
			IDevice device = await GetDeviceAsync(cancelToken);
			if (device == null)
			{
				m_status.SetPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);
				// Waits, using the token's client id converted to uint, until a device is
				// attached.
				device = await WhenDeviceAttachedAsync(Convert.ToUInt32(base.Token.ClientId), cancelToken);
			}
			m_status.PreparationComplete = true;
			m_status.ReportTo(m_progress);
			Task<IList<IDownloadFile>> additionalsTask = m_fileDownloader.DownloadDeliverablesAsync(m_update.Additions, cancelToken, additionaldownloadProgress, true);
			// Each child's download-and-strip runs alongside the additions download; the combined
			// wait faults if any one of them faults.
			Task downloadTask = Task.WhenAll(m_softwareOps.Values.Select((UpdateSoftwareOperation x) => x.DownloadAndStripAsync())
				.Union(new List<Task>
				{
					additionalsTask
				}));
			if (!downloadTask.IsCompleted)
			{
				m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);
			}
			await downloadTask;
			m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
			// From the copying phase on, the status reports that cancellation is no longer
			// offered.
			m_status.CanBeCanceled = false;
			foreach (ISoftwareUpdate softwareUpdate in m_update.SoftwareUpdates)
			{
				UpdateSoftwareOperation softwareOp = m_softwareOps[softwareUpdate.PartNumber];
				// Children are released one at a time in SoftwareUpdates order; the next is not
				// signaled until the previous completes, so their install steps run sequentially.
				softwareOp.ResourceAcquired();
				await softwareOp.WhenCompleteAsync();
			}
			IEnumerable<IDownloadFile> downloadedAdditions = await additionalsTask;
			// A null result from the downloader is treated as no files, so every addition is then
			// skipped with a warning.
			List<IDownloadFile> additionals = (downloadedAdditions ?? Enumerable.Empty<IDownloadFile>()).ToList();
			List<TransferObject> transfers = new List<TransferObject>();
			foreach (IAdditionalContent addition in m_update.Additions)
			{
				// Each addition is matched to its downloaded file by download key; the first match
				// wins.
				IDownloadFile downloadFile = additionals.FirstOrDefault((IDownloadFile x) => x.DownloadableKey == addition.DownloadKey);
				if (downloadFile == null)
				{
					Logger.Warn("Unable to find addition file for download key " + addition.DownloadKey + ". Continuing language pack isntall.");
					continue;
				}
				DeviceXmlUtil.DataType.File dataType = device.XmlDevice.GetDataType(addition.ContentType, DeviceXmlUtil.TransferDirection.InputToUnit);
				if (dataType == null)
				{
					Logger.Warn("Unable to find data type for " + addition.ContentType + ". Continuing language pack install.");
					continue;
				}
				string fileName = addition.BuildFileName(device.XmlDevice, forceUseUrlFilename: false);
				// The destination is the data type's device folder joined with the file name built
				// from the device XML.
				string destinationPath = PathUtil.SafeCombine(dataType.Location.Path, fileName);
				TransferObject item = TransferObject.CreateFileTransferObject(downloadFile.FilePath, destinationPath, StorageLocation.Internal, TransferObject.TransferDirection.ToDevice);
				transfers.Add(item);
			}
			if (transfers.Any())
			{
				m_status.CanBeCanceled = false;
				m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
				ProgressDelegate transferProgress = delegate(ITransferProgress p)
				{
					m_status.UpdatePhaseProgress(Phase.Copying, p).ReportTo(m_progress);
				};
				// Runs the blocking transfer on the thread pool; the token only prevents it from
				// starting and does not stop a transfer already under way.
				await Task.Run(delegate
				{
					m_io.TransferFiles(device.MountPoint, transfers, transferProgress);
				}, cancelToken).ConfigureAwait(continueOnCapturedContext: false);
			}
			// Returns true on every completed path; failures surface as exceptions from the
			// awaited tasks.
			return true;
		}
	}
}

/*
 * The file is downloaded at most once: DownloadAndStripAsync and RunAsync both await the same
 * lazily started task, so the download can begin early and RunAsync then only waits for it.
 * RunAsync keeps a fixed order: finish the download, wait for WhenAcquiredAsync, wait for any
 * requisite task, find the device, choose the path on the device, report the Copying phase and
 * transfer the file. One OperationStatus reports progress to the request's progress sink for both
 * downloading and copying. The cancellation token that RunAsync stores is the one the download
 * reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Installs one software update: downloads its file (a wrapped primary firmware loses its
    /// header), then, once the device is handed to it, writes the file to the update's path on
    /// the device.
    /// </summary>
    public class UpdateSoftwareOperation : OperationBase<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly SoftwareOperationRequest m_request;
        private readonly IDeviceIO m_io;
        private readonly IFileDownloader m_fileDownloader;
        private readonly IFirmwareHelper m_firmwareHelper;
        private readonly OperationStatus m_status;
        /// <summary>
        /// The Lazy runs DownloadAsync on the first read of Value and gives every later caller that
        /// same task, so a failed download stays failed for the life of this operation.
        /// </summary>
        private readonly Lazy<Task<string>> m_download;
        /// <summary>
        /// DownloadAsync reads this when the download first starts; if DownloadAndStripAsync
        /// started it before RunAsync, it still holds the default token.
        /// </summary>
        private CancellationToken m_cancelToken;

        public UpdateSoftwareOperation(SoftwareOperationRequest request, IDeviceService deviceService, IDeviceIO io, IFileDownloader fileDownloader, IFirmwareHelper firmwareHelper)
            : base(request, deviceService, OperationType.SoftwareUpdate)
        {
            m_request = request ?? throw new ArgumentNullException(nameof(request));
            m_io = io ?? throw new ArgumentNullException(nameof(io));
            m_fileDownloader = fileDownloader ?? throw new ArgumentNullException(nameof(fileDownloader));
            m_firmwareHelper = firmwareHelper ?? throw new ArgumentNullException(nameof(firmwareHelper));
            m_status = new OperationStatus(Token, OperationType.SoftwareUpdate, request.Update.DisplayName, request.Update.PartNumber, request.IsAutomatic);
            m_download = new Lazy<Task<string>>(DownloadAsync);
        }

        /// <summary>Downloads the update's file and strips it; the same task for every caller.</summary>
        public Task DownloadAndStripAsync() => m_download.Value;

        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            // This is stored before the download task is first touched below, so a download
            // started here gets this run's token.
            m_cancelToken = cancelToken;
            var filePath = await m_download.Value;
            await WhenAcquiredAsync();
            // A requisite that faults throws out of here, before the device is looked up and
            // before anything is written.
            if (m_request.RequisiteTask != null)
            {
                await m_request.RequisiteTask;
            }

            // A device provider on the request is used in place of the base class lookup.
            var device = m_request.DeviceProvider != null ? await m_request.DeviceProvider(cancelToken) : await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                if (m_request.FailOnMissingDevice)
                {
                    throw new IOException("The device of the software update is not connected.");
                }

                // Without FailOnMissingDevice, the operation waits for the unit with this
                // operation's Device.UnitID to attach, using the same token.
                device = await WhenDeviceAttachedAsync(Device.UnitID, cancelToken);
            }

            var update = m_request.Update;
            var devicePath = update.FilePathOnUnit;
            // When the update gives no path, the data type's input-to-unit location is joined with
            // the file's name: location path Updates and file C:\dl\stripped\fw.bin give
            // Updates\fw.bin.
            if (string.IsNullOrEmpty(devicePath))
            {
                var dataType = device.XmlDevice.GetDataType(update.DataType, DeviceXmlUtil.TransferDirection.InputToUnit);
                devicePath = Path.Combine(dataType.Location.Path, Path.GetFileName(filePath));
            }

            Logger.Info("Writing software update {0} to {1} on device {2}", update.PartNumber, devicePath, device.UnitID);
            m_status.SetPhase(Phase.Copying).ReportTo(m_request.Progress);
            var transfers = new List<TransferObject> { TransferObject.CreateFileTransferObject(filePath, devicePath, StorageLocation.Internal) };
            // The transfer call is synchronous; the resource is released only after it returns,
            // and then the run reports true.
            m_io.TransferFiles(device.MountPoint, transfers, null);
            ReleaseResource();
            return true;
        }

        private async Task<string> DownloadAsync()
        {
            var update = m_request.Update;
            // Each transfer report updates the Downloading phase and goes straight on to the
            // request's progress sink.
            var progress = new Progress<ITransferProgress>(p => m_status.UpdatePhaseProgress(Phase.Downloading, p).ReportTo(m_request.Progress));
            var file = await m_fileDownloader.DownloadDeliverableAsync(update.Downloadable, m_cancelToken, progress);
            // Files other than primary firmware are used exactly as they were downloaded.
            if (!update.IsPrimaryFirmware)
            {
                return file.FilePath;
            }

            // The stripped file keeps the downloaded name, which it is written under on the device.
            var stripped = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(file.FilePath), "stripped")).FullName, Path.GetFileName(file.FilePath));
            // File.Delete does nothing when the file is absent, so a stripped file left by an
            // earlier run is cleared before the helper writes a new one.
            File.Delete(stripped);
            await m_firmwareHelper.StripFirmwareHeaderAsync(file.FilePath, stripped, Device.IsAnt());
            return stripped;
        }
    }
}

/*
 * Downloads a garage update and copies it onto the connected device. RunAsync downloads before
 * waiting for the device resource, so the download doesn't depend on the device being free. It
 * then gets the device, builds a list of local-to-device transfers and hands them to the device IO
 * in one call. A collection update arrives as a zip. Its entries are extracted next to the
 * download and matched by file name to related updates to find their device paths. Any other
 * update is a single file. One status object reports progress for both the download and the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Garage;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Service.Operation.Garage
{
    public class InstallGarageOperation : OperationBase<Boolean>
    {
        private readonly IGarageUpdate m_update;
        private readonly IDeviceIO m_io;
        private readonly Service.Device.IDeviceService m_deviceService;
        private readonly IFileDownloader m_fileDownloader;
        private readonly OperationStatus m_generator;
        private readonly IProgress<IOperationStatus> m_progress;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public InstallGarageOperation(IGarageUpdate update,
            IDevice device,
            IDeviceIO io,
            Service.Device.IDeviceService deviceService,
            IFileDownloader fileDownloader,
            IProgress<IOperationStatus> progress = null) : 
            base(device, deviceService, OperationType.GarageUpdate)
        {
            m_update = update;
            m_io = io;
            m_deviceService = deviceService;
            m_fileDownloader = fileDownloader;
            m_progress = progress;

            m_generator = new OperationStatus(Token, OperationType.GarageUpdate, m_update.DisplayName);
            m_generator.PreparationComplete = true;
            // Both phases share a starting byte progress of 0 out of Size; a null Size becomes a
            // total of 0.
            var progressObject = new TransferProgressBytes(0, m_update.Size ?? 0, 0);
            m_generator.UpdatePhaseProgress(Phase.Downloading, new PhaseProgress(Phase.Downloading, progressObject));
            m_generator.UpdatePhaseProgress(Phase.Copying, new PhaseProgress(Phase.Copying, progressObject));
        }

        protected override async Task<Boolean> RunAsync(CancellationToken cancelToken)
        {
            m_generator.SetPhase(Phase.Downloading);

            Logger.Info($"Downloading garage update: {m_update.UpdateKey}");

            // Progress<T> runs this callback on the synchronization context captured here, or on
            // the thread pool when there is none.
            var progress = new Progress<ITransferProgress>(p =>
            {
                m_generator.UpdatePhaseProgress(Phase.Downloading, p).ReportTo(m_progress);
            });

            var response = await m_fileDownloader.DownloadDeliverableAsync(m_update, cancelToken, progress, true);

            // Device acquisition starts only after the download has finished. WaitingForResource
            // is reported only if it is still pending.
            var acquiredTask = WhenAcquiredAsync();

            if (acquiredTask.IsCompleted == false)
            {
                m_generator.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquiredTask;

            var device = await GetDeviceAsync(cancelToken);

            if(device == null)
            {
                throw new IOException("The device is not connected.  InstallGarageOperation requires device connection");
            }

            List<TransferObject> downloadedFiles;

            m_generator.SetPhase(Phase.Copying).ReportTo(m_progress);

            if (m_update.ContentType == GarageContentType.Collection)
            {
                Logger.Info("Unzipping collection files.");
                downloadedFiles = UnzipCollectionFiles(device, response.FilePath).ToList();
            }
            else
            {
                // A single-file update maps the downloaded local file to one device path.
                var downloadedFileToTransfer = TransferObject.CreateFileTransferObject(response.FilePath, GetDeviceFilePath(device, m_update));
                downloadedFiles = new List<TransferObject>() { downloadedFileToTransfer };
            }

            ProgressDelegate progressDelegate = x =>
            {
                // Logs each copy callback as a fraction formatted as a percent and forwards it to
                // the Copying phase.
                Logger.Trace($"Install {m_update.UpdateKey}: {x.Completed / x.Total:P} complete");
                m_generator.UpdatePhaseProgress(Phase.Copying, x).ReportTo(m_progress);
            };

            // Copies every file in one call. Any exception from it leaves RunAsync, and true is
            // returned only after it completes.
            m_io.TransferFiles(device.MountPoint, downloadedFiles, progressDelegate);

            Logger.Info($"Install complete: {m_update.UpdateKey}");

            return true;
        }

        private string GetDeviceFilePath(IDevice device, IGarageUpdate update)
        {
            // Uses the first data type entry for DataTypeName that has a non-null FilePath; First
            // throws if there is none. The device path joins that FilePath with the deliverable's
            // file name, so "a/b/car.bin" gives "FilePath/car.bin".
            var dataType = device.DataTypes[update.DataTypeName].First(x => x.FilePath != null);

            var fileName = Path.GetFileName(update.DeliverablePathAndQuery.ToString());

            return Path.Combine(dataType.FilePath, fileName);
        }

        private IEnumerable<TransferObject> UnzipCollectionFiles(IDevice device, string path)
        {
            // Entries are extracted into the folder that holds the downloaded zip.
            string destinationDirectoryName = Path.GetDirectoryName(path);

            var downloadFiles = new List<TransferObject>();

            using (ZipArchive archive = ZipFile.OpenRead(path))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // ZipArchiveEntry.Name drops any folder inside the archive, so entries with
                    // the same name in different folders overwrite one another here.
                    entry.ExtractToFile(PathUtil.SafeCombine(destinationDirectoryName, entry.Name), overwrite: true);

                    // The related update is the first one whose deliverable file name equals the
                    // entry name; FirstOrDefault returns null when none matches.
                    var deliverable = m_update.RelatedUpdates.FirstOrDefault(x => Path.GetFileName(x.DeliverablePathAndQuery.ToString()) == entry.Name);

                    var localPath = PathUtil.SafeCombine(destinationDirectoryName, entry.Name);
                    var devicePath = GetDeviceFilePath(device, deliverable);

                    var send = TransferObject.CreateFileTransferObject(localPath, devicePath);

                    downloadFiles.Add(send);
                }
            }

            return downloadFiles;
        }
    }
}

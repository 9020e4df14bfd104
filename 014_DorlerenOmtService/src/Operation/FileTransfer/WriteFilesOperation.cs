/*
 * Writes a set of local files and byte arrays to a device, downloading any remote deliverables to
 * the computer first. RunAsync builds transfers from the data destinations, then downloads and
 * appends the download destinations. Only after that does it wait for the resource and require a
 * connected device, so download time passes before the resource is held. All transfers go to the
 * IO layer in one call, and a full destination disk is turned into NotEnoughSpaceException.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.Progress;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class WriteFilesOperation : OperationBase<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceIO m_io;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly IFileDownloader m_fileDownloader;

        private readonly IReadOnlyList<DownloadDestination> m_downloadDestinations;
        private readonly IReadOnlyList<DataDestination> m_dataDestinations;
        
        public WriteFilesOperation(WriteFilesOperationRequest request, IDeviceIO io, IDeviceService deviceService, IFileDownloader fileDownloader) 
            : base(request, deviceService, OperationType.FileWrite)
        {
            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }

            if (fileDownloader == null)
            {
                throw new ArgumentNullException(nameof(fileDownloader));
            }

            m_io = io;
            m_progress = request.Progress;
            m_fileDownloader = fileDownloader;
            // Both lists are read once here. The request builds a fresh copy on every access, so
            // this operation works on a snapshot.
            m_dataDestinations = request.DataDestinations;
            m_downloadDestinations = request.DownloadDestinations;
            
            // Unlike the other operations, this log key uses the token's client id rather than the
            // device unit id; Convert.ToUInt32 throws if that id is outside the uint range.
            string logKey = String.Format("WriteFilesOperation-{0}", Convert.ToUInt32(Token.ClientId));
            m_status = new OperationStatus(Token, OperationType.FileWrite, "Write Files", logKey);

            m_status.PreparationComplete = true;
        }

        protected async override Task<bool> RunAsync(CancellationToken cancelToken)
        {
            // When a destination has both a path and data, SourcePath wins and Data is ignored. A
            // destination with neither throws while the list is built, before any download or
            // device access.
            List<TransferObject> transfers = m_dataDestinations.Select(x =>
            {
                if (x.SourcePath != null)
                {
                    TransferObject tobj = TransferObject.CreateFileTransferObject(x.SourcePath, x.DestinationPath, x.DestinationVolume, TransferObject.TransferDirection.ToDevice);
                    Logger.Info("Transferring " + tobj.ComputerPath + " to " + tobj.DevicePath + " on device " + Token.ClientId + ".");
                    return tobj;
                }

                if (x.Data != null)
                {
                    TransferObject tobj = TransferObject.CreateDataTransferObject(x.Data, x.DestinationPath, x.DestinationVolume);
                    Logger.Info("Transferring bytes to " + tobj.DevicePath + " on device " + Token.ClientId + ".");
                    return tobj;
                }

                throw new InvalidOperationException("Invalid data destination. Must have a source path or a byte array.");
            }).ToList();

            // With no download destinations, the Downloading phase is never reported.
            if (m_downloadDestinations.Any())
            {
                m_status.SetPhase(Phase.Downloading)
                    .ReportTo(m_progress);

                // Progress<T> runs its callback through the synchronization context captured here,
                // or on the thread pool when there is none, so status updates run asynchronously
                // to the download.
                var transferProgress = new Progress<ITransferProgress>(x => m_status.UpdatePhaseProgress(Phase.Downloading, x)
                .ReportTo(m_progress));

                var downloadedFiles = await m_fileDownloader.DownloadDeliverablesAsync(m_downloadDestinations, cancelToken, transferProgress);
                // This is an inner join on the download key. A downloaded file with no matching
                // destination is dropped, and a key used by two destinations gives two transfers
                // of the same local file. A null result from the downloader is treated as no
                // files.
                transfers.AddRange((downloadedFiles ?? Enumerable.Empty<IDownloadFile>()).Join(m_downloadDestinations, x => x.DownloadableKey, y => y.DownloadKey, (x, y) =>
                    {
                        TransferObject tobj = TransferObject.CreateFileTransferObject(x.FilePath, y.DestinationPath, y.DestinationVolume, TransferObject.TransferDirection.ToDevice);
                        Logger.Info("Transferring " + tobj.ComputerPath + " to " + tobj.DevicePath + " on device " + Token.ClientId + ".");
                        return tobj;
                    }));
                
            }

            var waiter = WhenAcquiredAsync();
            if (!waiter.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource)
                    .ReportTo(m_progress);
            }

            await waiter;

            // A missing device fails immediately; this operation does not wait for it to attach.
            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                throw new System.IO.IOException("The device is not connected. " + nameof(WriteFilesOperation)+ " requires device connection");
            }

            m_status.SetPhase(Phase.Copying)
                .ReportTo(m_progress);
            ProgressDelegate progressDelegate = (x => m_status.UpdatePhaseProgress(Phase.Copying, x)
            .ReportTo(m_progress));

            try
            {
                // The copy runs synchronously on the current thread, with no Task.Run wrapper.
                m_io.TransferFiles(device.MountPoint, transfers, progressDelegate);
            }
            catch (IOException ioe)
            {
                // An HRESULT built from a Win32 error carries that error in its low 16 bits, so
                // 0x80070070 masks to 0x70. The space failure is thrown without logging and
                // without the original exception attached; other IO errors are logged and rethrown
                // unchanged.
                var hResult = ioe.HResult & 0xFFFF;
                if (hResult == 0x70 || hResult == 0x27) // Windows destination is full
                {
                    throw new NotEnoughSpaceException("Not Enough space for the destination");
                }
                Logger.Error(ioe, "Error transfering file.");
                throw;
            }
           
            return true;
        }
    }
}

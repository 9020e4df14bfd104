/*
 * Restores backed-up data from a folder on the computer to a device's internal storage. RunAsync
 * waits for the resource and the device, then picks one of two ways to build the list of copies.
 * It uses the device's declared backup data types, or, when none of them supports backup, it scans
 * the folder for trip files and a current GPX file. An empty list ends the operation with false
 * and nothing is copied. Otherwise the whole list goes to the IO layer in one call on a pool
 * thread, with progress forwarded into the Copying phase.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.IO;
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
    public class TransferAutomotiveOperation : OperationBase<bool>
    {
        private readonly IDeviceService m_service;
        private readonly IDeviceIO m_io;

        private readonly string m_backupPath;

        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly string m_logKey;

        private const string GpsDataType = "GPSData";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public TransferAutomotiveOperation(IDetailedDevice device, IDeviceIO io, IDeviceService deviceService, string backupPath, IProgress<IOperationStatus> progress)
            : base(device, deviceService, OperationType.TransferAutomotive, null)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // A device without the data backup capability is rejected when the operation is built,
            // not when it runs.
            if (!device.Capabilities.SupportsDataBackup)
            {
                throw new ArgumentException("device must support data transfer.");
            }

            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            // Only null or empty is rejected here. Whether the folder exists is not checked until
            // the transfers are built, where Directory.GetFiles on the automotive path throws if
            // it is missing.
            if (String.IsNullOrEmpty(backupPath))
            {
                throw new ArgumentException("backupPath must have a value.");
            }

            m_service = deviceService;
            m_io = io;

            m_backupPath = backupPath;

            m_progress = progress;

            m_logKey = String.Format("TransferAutomotiveOperation_{0}", device.UnitID);
            m_status = new OperationStatus(Token, OperationType.TransferAutomotive, "Transfer", m_logKey);

            m_status.PreparationComplete = true;
        }

        /// <summary>
        /// Builds copies for devices that have no backup-capable data types. Every .trip file under
        /// the backup folder keeps its relative path on the device, and the first current.gpx found
        /// is copied under a fixed name into the folder of the device's writable GPX data type.
        /// </summary>
        private List<TransferObject> BuildAutomotiveTransfers(IDevice device)
        {
            List<TransferObject> transfers = new List<TransferObject>();

            var tripFilePaths = Directory.GetFiles(m_backupPath, "*.trip", SearchOption.AllDirectories);
            foreach (var tripFilePath in tripFilePaths)
            {
                string destPath = tripFilePath;
                // Strips the backup folder prefix to get the device path. For example, folder
                // C:\b\ and file C:\b\x\1.trip give x\1.trip, while folder C:\b gives \x\1.trip
                // with its leading separator kept.
                if (destPath.StartsWith(m_backupPath))
                {
                    destPath = destPath.Substring(m_backupPath.Length);
                }

                var tripFileTo = TransferObject.CreateFileTransferObject(tripFilePath, destPath, StorageLocation.Internal, TransferObject.TransferDirection.ToDevice);

                Logger.Info("Merging file " + tripFilePath + " to " + destPath);
                transfers.Add(tripFileTo);
            }

            // Only the first match is used even if several subfolders hold a current.gpx, and
            // Directory.GetFiles does not guarantee which match comes first.
            string gpsDataFile = Directory.GetFiles(m_backupPath, "current.gpx", SearchOption.AllDirectories).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(gpsDataFile))
            {
                // The GPX target must accept input to the unit, use the gpx extension in any
                // letter case and name a folder. SingleOrDefault throws if more than one data type
                // matches, and a null result skips the GPX copy.
                DeviceDataType gpxDataType = device.DataTypes[GpsDataType].SingleOrDefault(i => 
                    (i.TransferDirection == TransferDirectionType.InputToUnit || i.TransferDirection == TransferDirectionType.InputOutput) 
                    && string.Equals(i.FileExtension, "gpx", StringComparison.OrdinalIgnoreCase) 
                    && !string.IsNullOrWhiteSpace(i.FilePath));

                if (!string.IsNullOrWhiteSpace(gpxDataType?.FilePath))
                {
                    const string gpsDataDefaultFileName = "DorlerenExpressImport.gpx";
                    string gpsDataFileDest = Path.Combine(gpxDataType.FilePath, gpsDataDefaultFileName);
                    var gpsDataTransferObject = TransferObject.CreateFileTransferObject(gpsDataFile, gpsDataFileDest, StorageLocation.Internal, TransferObject.TransferDirection.ToDevice);

                    Logger.Info("Transferring file " + gpsDataTransferObject.ComputerPath + " to " + gpsDataTransferObject.DevicePath);
                    transfers.Add(gpsDataTransferObject);
                }
            }

            return transfers;
        }

        /// <summary>
        /// Builds one copy for each backup-capable data type that flows only into the unit and
        /// names both a base file name and a device folder. Unlike the GPX lookup, InputOutput
        /// types are left out here.
        /// </summary>
        private List<TransferObject> BuildDataTypeTransfers(IDevice device)
        {
            List<TransferObject> transfers = new List<TransferObject>();

            foreach (var deviceDataType in device.DataTypes.SelectMany(i => i))
            {
                if (deviceDataType.SupportsBackup && deviceDataType.TransferDirection == TransferDirectionType.InputToUnit)
                {
                    if (string.IsNullOrWhiteSpace(deviceDataType.FileBase))
                    {
                        continue;
                    }

                    if (string.IsNullOrWhiteSpace(deviceDataType.FilePath))
                    {
                        continue;
                    }

                    // The source is a file in the backup folder named after the data type. The
                    // device file name is FileBase with its extension replaced, so FileBase
                    // fav.old with extension gpx gives fav.gpx.
                    string sourcePath = PathUtil.SafeCombine(m_backupPath, deviceDataType.Name);
                    string fileName = Path.ChangeExtension(deviceDataType.FileBase, deviceDataType.FileExtension);
                    string destPath = PathUtil.SafeCombine(deviceDataType.FilePath, fileName);

                    // A missing backup file is logged and skipped, so a partial backup still
                    // transfers the files that do exist.
                    if (!File.Exists(sourcePath))
                    {
                        Logger.Warn("Unable to locate expected backup file at " + sourcePath);
                        continue;
                    }

                    Logger.Info("Copying file " + sourcePath + " to " + destPath);
                    transfers.Add(TransferObject.CreateFileTransferObject(sourcePath, destPath, StorageLocation.Internal, TransferObject.TransferDirection.ToDevice));
                }
            }

            return transfers;
        }

        protected async override Task<bool> RunAsync(CancellationToken cancelToken)
        {
            Task waiter = WhenAcquiredAsync();
            if (!waiter.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource)
                    .ReportTo(m_progress);
            }
            await waiter;

            IDevice device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                m_status.SetPhase(Phase.WaitingForDeviceConnection)
                    .ReportTo(m_progress);
                device = await WhenDeviceAttachedAsync(Convert.ToUInt32(Token.ClientId), cancelToken);
            }

            // The branch depends on whether any data type supports backup. If the data type path
            // then yields no files, the automotive scan is not tried as a fallback.
            List<TransferObject> transfers = device.DataTypes.Any(i => i.Any(o => o.SupportsBackup))
                ? BuildDataTypeTransfers(device)
                : BuildAutomotiveTransfers(device);

            if (transfers == null || transfers.Count == 0) // no supported data types for backup and transfer
            {
                Logger.Info("No files to transfer.");
                return false;
            }

            // Cancellation is turned off before copying. The token given to Task.Run can only keep
            // the copy from starting; it cannot interrupt it.
            m_status.CanBeCanceled = false;
            m_status.SetPhase(Phase.Copying)
                .ReportTo(m_progress);

            ProgressDelegate transferProgress = (p) => m_status.UpdatePhaseProgress(Phase.Copying, p)
                .ReportTo(m_progress);

            await Task.Run(() =>
            {
                m_io.TransferFiles(device.MountPoint, transfers, transferProgress);
            }, cancelToken);
            
            return true;
        }
    }
}

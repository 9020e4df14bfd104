/*
 * Runs a queued file write in three steps: it waits for the operation's resource, obtains the
 * device (waiting for it to attach if none is returned), then copies m_data to m_destinationPath
 * in internal storage. Each stage is announced through m_status to m_progress, and transfer
 * callbacks feed the copying phase's progress. The result is true only once TransferFile returns;
 * an IOException is logged and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.Progress;
using NLog;
using Phase = Dorleren.Omt.Service.Operation.Progress.Phase;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Writes one byte block to a device as a file in internal storage, reporting progress through the
    /// phases waiting for the resource, waiting for the device connection and copying.
    /// </summary>
    public class WriteFileOperation : OperationBase<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceIO m_io;
        private readonly IDeviceService m_deviceService;

        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly string m_logKey;

        private readonly string m_destinationPath;

        private readonly byte[] m_data;

        public WriteFileOperation(IDevice device, IDeviceIO io, IDeviceService deviceService,
            CancellationToken cancelToken, IProgress<IOperationStatus> progress, string destinationPath, byte[] data) :
            base(device, deviceService, OperationType.FileWrite, cancelToken)
        {
            if (io == null) throw new ArgumentNullException("io");
            if (deviceService == null) throw new ArgumentNullException("deviceService");
            if (destinationPath == null) throw new ArgumentNullException("destinationPath");
            if (data == null) throw new ArgumentNullException("data");

            m_io = io;
            m_deviceService = deviceService;

            m_progress = progress;
            m_destinationPath = destinationPath;
            m_data = data;

            // The log key carries the device's UnitID; for example, unit 42 gives
            // WriteFileOperation42.
            m_logKey = string.Format("WriteFileOperation{0}", device.UnitID);
            // PreparationComplete is set here, before any phase is reported, since RunAsync has no
            // separate preparation step.
            m_status = new OperationStatus(base.Token, OperationType.FileWrite, "Write File", m_logKey, false)
            {
                PreparationComplete = true
            };
        }

        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            // The acquisition task is obtained before any reporting, so WaitingForResource is
            // reported only when the resource is not free at once. A task that has already
            // completed skips straight to the device lookup.
            var acquired = WhenAcquiredAsync();

            if (!acquired.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquired;

            // When no device is returned, the operation reports WaitingForDeviceConnection. It
            // then waits until a device with the same UnitID attaches, and cancelToken can cancel
            // that wait.
            var device = await GetDeviceAsync(cancelToken);

            if (device == null)
            {
                m_status.SetPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);
                device = await WhenDeviceAttachedAsync(Device.UnitID, cancelToken);
            }
            
            TransferObject transferObject = TransferObject.CreateDataTransferObject(m_data, m_destinationPath,
                StorageLocation.Internal);

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

            Omt.Device.IO.ProgressDelegate progressDelegate = UpdateProgress;

            Logger.Info("Writing file to {0} on device {1}", m_destinationPath, Device.UnitID);

            try
            {
              // TransferFile is called without awaiting and drives UpdateProgress as it goes. Only
              // IOException is logged here; any other exception propagates without a log entry.
              m_io.TransferFile(device.MountPoint, transferObject, progressDelegate);
            }
            catch (System.IO.IOException e)
            {
                Logger.Error("Error transfering file.", e);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Called from the transfer for each progress step; updates only the copying phase.
        /// </summary>
        private void UpdateProgress(ITransferProgress x)
        {
            m_status.UpdatePhaseProgress(Phase.Copying, x).ReportTo(m_progress);
        }
    }
}

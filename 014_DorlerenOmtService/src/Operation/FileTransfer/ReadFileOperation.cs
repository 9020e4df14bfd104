/*
 * Reads one file from a device's internal storage into memory and returns its bytes with a
 * timestamp. RunAsync reports WaitingForResource only while acquisition is pending, and waits for
 * the device to attach if none is connected. It then switches to the Copying phase and passes a
 * delegate that forwards the IO layer's progress into that phase. The whole file is buffered, so
 * memory use grows with the file's size.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Progress;
using NLog;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class ReadFileOperation : OperationBase<ReadFileResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceIO m_io;
        private readonly OperationStatus m_status;

        private readonly string m_logKey;
        private readonly string m_sourcePath;
        
        private readonly IProgress<IOperationStatus> m_progress;

        public ReadFileOperation(ReadFileOperationRequest request, IDeviceIO io, IDeviceService deviceService) : base(request, deviceService, OperationType.FileRead)
        {
            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            m_io = io;
            m_progress = request.Progress;
            m_sourcePath = request.SourcePath;

            m_logKey = string.Format("FileReadOperation_{0}", request.Device.UnitID);
            m_status = new OperationStatus(Token, OperationType.FileRead, "File Transfer", m_logKey);

            m_status.PreparationComplete = true;
        }

        protected async override Task<ReadFileResponse> RunAsync(CancellationToken cancelToken)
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

            m_status.SetPhase(Phase.Copying)
                .ReportTo(m_progress);
            // Each progress value passed back by ReadFileInternal updates the Copying phase of
            // this operation's status and is forwarded to the request's progress sink.
            ProgressDelegate progressDelegate = (x => m_status.UpdatePhaseProgress(Phase.Copying, x)
                .ReportTo(m_progress));

            Logger.Info("Reading from file at " + m_sourcePath + " on device " + Token.ClientId);

            try
            {
                // The copy is synchronous inside the async method, so the running thread is
                // blocked for the whole read. ToArray runs before either stream is disposed, and
                // returning from inside the using blocks still disposes both.
                using (Stream fileStream = m_io.ReadFileInternal(device.MountPoint, m_sourcePath, progressDelegate))
                {
                        using (var memoryStream = new MemoryStream())
                        {
                            fileStream.CopyTo(memoryStream);
                            // DateTime.Now records local time at the moment the copy finished, not
                            // the file's own time on the device.
                            return new ReadFileResponse(memoryStream.ToArray(), DateTime.Now);
                        }
                }
            }
            catch (IOException ex)
            {
                // Only IO failures are logged here, and they are rethrown unchanged; any other
                // exception passes through without being logged.
                Logger.Error(ex, "Error reading file.");
                throw;
            }
        }
    }
}

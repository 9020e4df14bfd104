/*
 * Writes WiFi configuration bytes to a connected device and can read back the device's validation
 * result. RunAsync waits for the operation's resource, then reports Copying and writes the data to
 * the requested path. When validation is requested, it reports Finalizing and returns the contents
 * of the validation stream; otherwise it returns the bytes that were written. All settings come
 * from a WriteWifiOperationRequest, which has already rejected a null device, path or data.
 */
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;

using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NLog;


namespace Dorleren.Omt.Service.Operation.Wifi
{
    public class WriteWifiOperation : OperationBase<WriteWifiResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceIO m_io;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly string m_destinationPath;
        private readonly byte[] m_data;
        private readonly bool m_shouldValidate;

        public WriteWifiOperation(WriteWifiOperationRequest request, IDeviceIO io, IDeviceService deviceService)
            : base(request, deviceService, OperationType.WifiWrite)
        {
            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }
            m_io = io;
            m_progress = request.Progress;
            m_destinationPath = request.DestinationPath;
            m_data = request.Data;
            m_shouldValidate = request.ShouldValidate;
            var logkey = $"WriteWifiOperation{request.Device.UnitID}";
            m_status = new OperationStatus(Token, OperationType.WifiWrite, "Write Wifi File", logkey);
            m_status.PreparationComplete = true;
        }

        protected override async Task<WriteWifiResponse> RunAsync(CancellationToken cancelToken)
        {
            var acquire = WhenAcquiredAsync();
            // WaitingForResource is reported only when acquisition does not finish at once.
            if (!acquire.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }
            await acquire;
            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                throw new IOException("Device is not connected");
            }
            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
            Logger.Info("Writing Wifi file to " + m_destinationPath + " on device " + Token.ClientId);
            // The token passed to Task.Run only stops the write from starting if cancellation is
            // already requested; once the device write is running, the token does not stop it.
            await Task.Run(() => m_io.WriteWifiConfiguration(device.MountPoint, m_data, m_destinationPath), cancelToken).ConfigureAwait(false);
            if (m_shouldValidate)
            {
                m_status.SetPhase(Phase.Finalizing).ReportTo(m_progress);
                Logger.Info("Validating Wifi on device " + Token.ClientId);
                // Validation reads the same destination path on the device; its stream is copied
                // into memory and disposed before the response is built.
                using (var stream = await Task.Run(() => m_io.ValidateWifiConfiguration(device.MountPoint, m_destinationPath), cancelToken))
                {
                    using (var tempStream = new MemoryStream())
                    {
                        stream.CopyTo(tempStream);

                        return new WriteWifiResponse(tempStream.ToArray());
                    }
                }
            }
            return new WriteWifiResponse(m_data);
        }
    }
}

/*
 * Reads a device's WiFi configuration files and returns them as two byte arrays, one pending and
 * one processed. RunAsync waits for the operation's resource, reporting a waiting phase only when
 * acquisition is not immediate, checks that the connected device has a WiFiConfiguration data
 * type, then reads each matching file through ReadFileAsync. Progress phases go through the single
 * OperationStatus created in the constructor, whose log key carries the unit ID.
 */
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.IO;


using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NLog;


namespace Dorleren.Omt.Service.Operation.Wifi
{
    public class ReadWifiOperation : OperationBase<ReadWifiResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceIO m_io;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly string m_logKey;

        public ReadWifiOperation(IDevice device, IDeviceIO io, IDeviceService deviceService, IProgress<IOperationStatus> progress) :
            base(device, deviceService, OperationType.WifiRead)
        {
            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }

            m_io = io;
            m_progress = progress;
            // The log key ties status reports to this unit; for example, unit 123 gives
            // ReadWifiOperation_123.
            m_logKey = $"ReadWifiOperation_{device.UnitID}";
            m_status = new OperationStatus(Token, OperationType.WifiRead, "Wifi Read", m_logKey);
            m_status.PreparationComplete = true;
        }

        protected override async Task<ReadWifiResponse> RunAsync(CancellationToken cancelToken)
        {
            var acquire = WhenAcquiredAsync();
            // Checking IsCompleted before awaiting means WaitingForResource is reported only when
            // the resource is not already available.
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
            if (!device.DataTypes.Contains("WiFiConfiguration"))
            {
                throw new IOException("This device does not support Wifi data types");
            }

            byte[] processedWifiData = null;
            byte[] pendingWifiData = null;

            foreach (var dataType in device.DataTypes["WiFiConfiguration"])
            {
                // Cancellation is checked once per data type entry, before its read; a read that
                // is already running is not interrupted by the token.
                cancelToken.ThrowIfCancellationRequested();
                // The file written to the unit (InputToUnit) is the pending list; the unit's own report
                // (OutputFromUnit) is the processed one. A type carrying both flags is read only as
                // InputToUnit. If several entries match the same direction, the last one read wins.
                if (dataType.TransferDirection.HasFlag(TransferDirectionType.InputToUnit))
                {
                    // Copying is reported once, on the first file read in either direction.
                    if (m_status.Phase != Phase.Copying)
                    {
                        m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
                    }
                    pendingWifiData = await ReadFileAsync(dataType, device).ConfigureAwait(false);
                }
                else if (dataType.TransferDirection.HasFlag(TransferDirectionType.OutputFromUnit))
                {
                    if (m_status.Phase != Phase.Copying)
                    {
                        m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
                    }
                    processedWifiData = await ReadFileAsync(dataType, device).ConfigureAwait(false);
                }
            }

            // Either array is null when the device lists no entry for that direction.
            return new ReadWifiResponse(pendingWifiData, processedWifiData);
        }

        private async Task<byte[]> ReadFileAsync(DeviceDataType type, IDevice device)
        {
            // For example, FileBase "config" and FileExtension "bin" give config.bin, which
            // SafeCombine then places under FilePath.
            var fileName = $"{type.FileBase}.{type.FileExtension}";
            var path = Dorleren.Omt.Util.IO.PathUtil.SafeCombine(type.FilePath, fileName);
            Logger.Info("Reading from Wifi file at " + path + " on device " + Token.ClientId);
            // The blocking device read runs on the thread pool; the returned stream is copied
            // fully into memory, and both streams are disposed before the bytes are returned.
            using (var stream = await Task.Run(() => m_io.ReadWifiConfiguration(device.MountPoint, path)))
            {
                using (var tempStream = new MemoryStream())
                {
                    stream.CopyTo(tempStream);
                    return tempStream.ToArray();
                }
            }
        }
    }
}

/*
 * Downloads ephemeris data for a device and writes it to the device as a file. The constructor
 * requires the device to list a data type group whose key starts with Ephemeris, and it prepares a
 * status keyed by unit id. RunAsync waits for the operation's resource, then fetches the connected
 * device. It picks the Sony download (passing the EphemerisSony spec id) or the MTK download
 * (passing the firmware part number) according to the device's capabilities. Finally it writes the
 * bytes to the path of an input-to-unit ephemeris data type in internal storage, reporting each
 * phase to the progress sink.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util;
using Networking;
using Networking.GcsApi;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class UpdateEphemerisOperation : OperationBase<bool>
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly ICapabilities m_capabilities;
        private readonly IDeviceIO m_io;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly Func<UnitId, IEphemeris> m_ephemeris;

        public UpdateEphemerisOperation(IDetailedDevice device, IDeviceIO io,
            IDeviceService deviceService, Func<UnitId, IEphemeris> ephemeris, IProgress<IOperationStatus> progress)
            : base(device, deviceService, OperationType.Ephemeris, null, false)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            // This check is case-sensitive, while the lookup in RunAsync ignores case.
            if (!device.DataTypes.Any(x => x.Key.StartsWith("Ephemeris")))
            {
                throw new ArgumentException("Device must support ephemeris data.");
            }
            if (io == null)
            {
                throw new ArgumentNullException("io");
            }

            m_capabilities = device.Capabilities;
            m_io = io;
            m_progress = progress;
            m_ephemeris = (ephemeris ?? throw new ArgumentNullException(nameof(ephemeris)));
            var key = string.Format("EphemerisOperation_{0}", device.UnitID);
            // PreparationComplete is set at once; nothing else in this class changes it.
            m_status = new OperationStatus(Token, OperationType.Ephemeris, "Ephemeris", key, false);
            m_status.PreparationComplete = true;
        }

        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            var acquired = WhenAcquiredAsync();
            // WaitingForResource is reported only when the resource is not yet held, so an
            // immediate acquisition goes straight to Downloading.
            if (!acquired.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquired;

            IDevice device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                throw new InvalidOperationException("Device is not connected.");
            }

            byte[] ephemeris;
            if (m_capabilities.SupportsSonyEphemeris)
            {
                m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);
                // A group with no entries passes a null spec id to the Sony download.
                ephemeris = await m_ephemeris(new UnitId(device.UnitID)).GetSonyEphemerisAsync(device.FirmwareVersion,
                    device.DataTypes["EphemerisSony"].FirstOrDefault()?.SpecID);
            }
            else
            {
                m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);
                ephemeris = await m_ephemeris(new UnitId(device.UnitID)).GetMtkEphemerisAsync(device.FirmwarePartNumber);
            }

            // A null or empty download returns false without touching the device; true is returned
            // only after the transfer call.
            if (ephemeris == null || ephemeris.Length == 0)
            {
                return false;
            }

            DeviceDataType ephemerisDataType = null;
            // Only the first group whose key starts with Ephemeris is searched, so a usable entry
            // in a later group is not found.
            var group = device.DataTypes.FirstOrDefault(x => x.Key.StartsWith("Ephemeris", StringComparison.InvariantCultureIgnoreCase));
            if (group != null) ephemerisDataType = group.FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.InputToUnit) && x.FilePath != null);

            if (ephemerisDataType == null)
            {
                throw new InvalidOperationException("Cannot update ephemeris on a device that does not support it.");
            }

            // For example, FilePath "Dir", FileBase "eph" and FileExtension "bin" give "Dir"
            // combined with "eph.bin".
            var path = Path.Combine(ephemerisDataType.FilePath,
                string.Format("{0}.{1}", ephemerisDataType.FileBase, ephemerisDataType.FileExtension));
            TransferObject to = TransferObject.CreateDataTransferObject(ephemeris, path, StorageLocation.Internal);
            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
            // Each callback re-reports the Copying phase with the value the transfer passes in.
            ProgressDelegate progress = new ProgressDelegate(x =>
            {
                m_status.UpdatePhaseProgress(Phase.Copying, x, null).ReportTo(m_progress);
            });
            // TransferFile is called synchronously and not awaited; true is returned once it
            // returns.
            m_io.TransferFile(device.MountPoint, to, progress);
            return true;
        }
    }
}

/*
 * Deletes one file from a device's internal storage as a queued operation that returns true when
 * it finishes. RunAsync first waits to acquire the operation's resource. It then takes the
 * connected device, or waits for the device to attach, and asks the device IO layer to delete the
 * path relative to the device mount point. A file that is already gone counts as success, while
 * any other IO failure is logged and rethrown.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using NLog;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class DeleteFileOperation : OperationBase<bool>
    {
        private readonly IDeviceIO m_io;
        private readonly Dorleren.Omt.Service.Device.IDeviceService m_deviceService;
        private readonly string m_path;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public DeleteFileOperation(IDevice device, IDeviceIO io, Dorleren.Omt.Service.Device.IDeviceService deviceService, string path) 
            : base(device, deviceService, OperationType.FileDelete, null)
        {
            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException(nameof(path));
            }

            m_io = io;
            m_deviceService = deviceService;
            m_path = path;
        }

        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            await WhenAcquiredAsync();

            IDevice device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                // If no device is connected yet, this waits for the device with the token's client
                // id to attach instead of failing; Convert.ToUInt32 throws if that id is outside
                // the uint range.
                device = await WhenDeviceAttachedAsync(Convert.ToUInt32(Token.ClientId), cancelToken);
            }

            Logger.Info("Deleting file " + m_path + " on device " + Token.ClientId);

            try
            {
                // FileNotFoundException derives from IOException, so its handler has to come
                // before the general one. With that order a missing file is only logged and the
                // method still returns true, so deleting the same path twice is harmless.
                m_io.DeleteFileInternal(device.MountPoint, m_path);
            }
            catch (FileNotFoundException)
            {
                Logger.Info("File not found, skipping.");
            }
            catch (IOException ex)
            {
                Logger.Error(ex, "Error deleting file.");
                throw;
            }

            return true;
        }
    }
}

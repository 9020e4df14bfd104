/*
 * Fills the shared album art cache from a connected music device. RunAsync resolves the device and
 * opens a music device manager on its mount point. It then reads the track list and passes each
 * track's artist and album to AlbumArtCacheManager, along with a delegate that fetches the art
 * from the device. Any exception ends the loop, is logged and gives false. Otherwise the result is
 * true, even when cancellation cut the loop short.
 */
using DeviceManagement.Mtp.Music;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Util;
using NLog;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.Media
{
    public class CacheDeviceAlbumArtOperationRequest : IOperationRequest
    {
        public IDetailedDevice Device { get; }

        public CacheDeviceAlbumArtOperationRequest(IDetailedDevice device)
        {
            Device = device;
        }
    }

    public class CacheDeviceAlbumArtOperation : OperationBase<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceIO m_deviceIO;

        public CacheDeviceAlbumArtOperation(CacheDeviceAlbumArtOperationRequest request,
                                            IDeviceIO io,
                                            IDeviceService deviceService)
            : base(request, deviceService, OperationType.MediaTransfer)
        {
            m_deviceIO = io ?? throw new ArgumentNullException(nameof(io));
        }
        
        /// <summary>
        /// Cancellation is checked only between tracks, and it just ends the loop, so a cancelled
        /// run still returns true.
        /// </summary>
        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            var device = await GetDeviceAsync(cancelToken);

            if (device == null)
            {
                throw new IOException("Device is not connected");
            }

            try
            {
                var deviceManager = DeviceManagementInterop.GetMusicDeviceManager(device.MountPoint);
                foreach (var track in await deviceManager.GetTracksAsync())
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // The art fetch is handed over as a delegate rather than awaited here, so the
                    // device is read only if and when the cache invokes it.
                    await AlbumArtCacheManager.TryAddAsync(track.Artist, track.Album, () => deviceManager.GetAlbumArtAsync(track));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed reading album art from a device.");
                return false;
            }

            return true;
        }
    }
}

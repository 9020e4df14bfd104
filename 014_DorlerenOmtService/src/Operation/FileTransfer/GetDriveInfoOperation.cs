/*
 * Collects a storage report for a connected device: free space and capacity for internal memory,
 * the SD card and media storage, plus the SD lock flag and the size returned by the device's music
 * manager. The constructor builds a status object keyed by the request's unit id and marks
 * preparation done. RunAsync reports phases to the request's progress sink while it waits for the
 * resource, checks the device and reads the figures on a pool thread. Unlike the read and delete
 * operations, it fails at once when the device is not connected instead of waiting for it to
 * attach.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Util;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class GetDriveInfoOperation : OperationBase<DriveInfoResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceIO m_io;
        private readonly IDeviceService m_deviceService;
        private readonly OperationStatus m_status;
        private readonly IProgress<IOperationStatus> m_progress;
        

        public GetDriveInfoOperation(DriveInfoOperationRequest request, IDeviceIO io, IDeviceService deviceService) : base(request, deviceService, OperationType.DriveInfo)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            m_io = io;
            m_deviceService = deviceService;
            m_progress = request.Progress;

            string logKey = string.Format("GetDriveInfoOperation_{0}", request.Device.UnitID);
            m_status = new OperationStatus(Token, OperationType.DriveInfo, "DriveInfo", logKey);

            m_status.PreparationComplete = true;
        }

        protected override async Task<DriveInfoResponse> RunAsync(CancellationToken cancelToken)
        {
            // The wait task is checked before it is awaited, so WaitingForResource is reported
            // only while acquisition is actually pending; a task that has already completed skips
            // that phase.
            var waiter = WhenAcquiredAsync();

            if (!waiter.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource)
                    .ReportTo(m_progress);
            }

            await waiter;

            IDevice device = await GetDeviceAsync(cancelToken);

            if (device == null)
            {
                throw new System.IO.IOException("The device is not connected.  GetDriveInfoOperation requires device connection");
            }

            // Cancellation is turned off before the figures are read, and the phase goes straight
            // to Finalizing because there is no copy step.
            m_status.CanBeCanceled = false;
            m_status.SetPhase(Phase.Finalizing)
                .ReportTo(m_progress);

            // Every figure starts at zero and isSdLocked starts at false. Each keeps that value
            // when its storage is absent, which is what the response carries for a missing card or
            // unsupported media.
            long internalFreeSpace = 0, internalCapacity = 0; 
            long sdFreeSpace = 0, sdCapacity = 0;
            bool isSdLocked = false;
            long mediaFreeSpace = 0, mediaCapacity = 0, mediaDorlerenDirSize = 0;

            
            // Task.Run unwraps the async lambda, so this await ends only after the music manager
            // size is read and all captured locals are written. The token only keeps the work from
            // starting; once it runs, the lambda never checks it.
            await Task.Run(async () =>
            {
                internalFreeSpace = m_io.FreeInternalSpace(device.MountPoint);
                internalCapacity = m_io.TotalInternalCapacity(device.MountPoint);

                // Media figures are read only when the device model supports music and a music
                // manager is found for the mount point; otherwise all three stay zero.
                if (device.XmlDevice.SupportsMusic())
                {
                    var musicManager = DeviceManagementInterop.GetMusicDeviceManager(device.MountPoint);
                    if (musicManager != null)
                    {
                        mediaFreeSpace = m_io.FreeMediaSpace(device.MountPoint);
                        mediaCapacity = m_io.TotalMediaCapacity(device.MountPoint);
                        mediaDorlerenDirSize = (long)(await musicManager.GetMediaSizeAsync());
                    }
                }

                // An empty relative path asks whether the SD root exists, and that answer is used
                // as the test for an inserted card.
                if (await m_io.DirectoryExistsAsync(StorageLocation.Sd, device.MountPoint, string.Empty))
                {
                    sdFreeSpace = m_io.FreeSDSpace(device.MountPoint);
                    sdCapacity = m_io.TotalSDCapacity(device.MountPoint);
                    isSdLocked = m_io.IsSDCardLocked(device.MountPoint);
                }
                    
            }, cancelToken);

            return new DriveInfoResponse(internalFreeSpace, internalCapacity, 
                sdFreeSpace, sdCapacity, isSdLocked, mediaFreeSpace, mediaCapacity, mediaDorlerenDirSize);
        }
    }
}

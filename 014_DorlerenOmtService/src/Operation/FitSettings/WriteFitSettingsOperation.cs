/*
 * Writes FIT settings to a connected device. The caller's settings are merged with the device's
 * current ones, and each generated settings file is pushed through a separate child write
 * operation. RunAsync waits for the resource, requires an already attached device, and asks the
 * device manager which settings each FIT file type supports. A child read operation fetches
 * current values, reporting through an aggregator over the shared status; any setting type the
 * caller did not supply is taken from that response. FitSettingsGenerator turns the merged list
 * into files, and Copying progress advances by an equal step per file written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceManagement.Fit;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Device.Settings;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.Progress;
using NLog;
using FitSetting = DeviceManagement.Fit.FitSetting;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;
using Phase = Dorleren.Omt.Service.Operation.Progress.Phase;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    public class WriteFitSettingsOperation : OperationBase<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDetailedDevice m_device;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly IEnumerable<FitSetting> m_settings;

        /// <summary>
        /// Factories for child operations; both are required, and each call yields a fresh
        /// operation that RunAsync starts itself.
        /// </summary>
        private readonly Func<WriteFilesOperationRequest, WriteFilesOperation> m_writeFilesFactory;
        private readonly Func<ReadFitSettingsOperationRequest, ReadFitSettingsOperation> m_readSettingsFactory;

        public WriteFitSettingsOperation(WriteFitSettingsOperationRequest request, IDeviceService deviceService, Func<WriteFilesOperationRequest, WriteFilesOperation> writeFilesFactory, Func<ReadFitSettingsOperationRequest, ReadFitSettingsOperation> readSettingsFactory) : base(request, deviceService, OperationType.WriteFitSettings)
        {
            // Settings must hold at least one entry; an empty sequence throws ArgumentException.
            if (!request.Settings.Any())
            {
                throw new ArgumentException("Must have at least one setting to save.");
            }

            if (writeFilesFactory == null)
            {
                throw new ArgumentNullException(nameof(writeFilesFactory));
            }

            if (readSettingsFactory == null)
            {
                throw new ArgumentNullException(nameof(readSettingsFactory));
            }

            m_device = request.Device;
            m_progress = request.Progress;
            m_settings = request.Settings;
            m_writeFilesFactory = writeFilesFactory;
            m_readSettingsFactory = readSettingsFactory;

            string logKey = $"WriteFitSettingsOperation_{request.Device.UnitID}";

            m_status = new OperationStatus(Token, OperationType.WriteFitSettings, "Write Fit Settings", logKey, false)
            {
                PreparationComplete = true
            };
            // Both phases start at 0%, so the status carries a value for each before any report is
            // sent.
            m_status.UpdatePhaseProgress(Phase.Downloading, new TransferProgressPercentage(0));
            m_status.UpdatePhaseProgress(Phase.Copying, new TransferProgressPercentage(0));
        }

        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            // WaitingForResource is reported only if the resource is not already held.
            var acquireResourceTask = WhenAcquiredAsync();
            if (!acquireResourceTask.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquireResourceTask;

            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                // No wait for attachment happens here; a missing device fails at once with an
                // IOException.
                throw new IOException($"The device is not connected. {nameof(ReadFitSettingsOperation)} requires device connection");
            }

            // Device FIT info is fetched by UnitID, and the lookup groups supported settings by
            // FIT file type for the generator.
            var deviceFitInfo = await DeviceManagementInterop.GetDeviceManager(m_device.UnitID).GetDeviceFitInfoAsync();
            var supportedSettings = deviceFitInfo.SupportedSettings.ToLookup(i => i.FitFileType);

            m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);

            // Create tracking object
            var aggregator = new OperationStatusAggregator(m_status, m_progress);

            var readSettingsRequest = new ReadFitSettingsOperationRequest(m_device, aggregator, true);
            var downloadOperation =  m_readSettingsFactory(readSettingsRequest);
            // ResourceAcquired is called on each child before StartAsync, the same order used for
            // the write operations below.
            downloadOperation.ResourceAcquired();

            ReadFitSettingsResponse response;

            var downloadTask = downloadOperation.StartAsync(cancelToken);

            // A read failure is logged with the device UnitID and rethrown, ending the operation
            // before any file is written.
            try
            {
                response = await downloadTask;
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, $"Failed to get default settings values for device {m_device.UnitID}.");
                throw;
            }

            // Caller settings win: a device setting is added only when no caller setting shares
            // its Type. For example, caller A and B with device B and C give A, the caller's B,
            // and C.
            var transferringSettings = m_settings.Concat(response.Settings.Where(x => m_settings.All(y =>x.Type != y.Type)));

            var settingsGenerator = new FitSettingsGenerator(transferringSettings, m_device, supportedSettings);

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

            // Each file adds 100 divided by the file count, so four files give 25, 50, 75 and 100.
            // SettingsFiles.Count() is re-evaluated on every pass.
            var cumulativePhaseProgress = 0.0;
      
            foreach (var fileEntry in settingsGenerator.SettingsFiles)
            {
                var fileDataByteStream = fileEntry.Value;

                // Each file gets its own request with a single in-memory destination on internal
                // storage, using fileEntry.Key as its target.
                var writeRequest = new WriteFilesOperationRequest(new WriteFilesRequest
                {
                    Device = m_device,
                    DataDestinations =  new List<DataDestination>
                    {
                        DataDestination.CreateFromByteArray(fileDataByteStream, fileEntry.Key, Omt.Device.DataTypes.StorageLocation.Internal)
                    }
                });
                
                var copyOperation =  m_writeFilesFactory(writeRequest);
                copyOperation.ResourceAcquired();
                
                // Files are written one after another; a failing write throws out of the loop and
                // later files are not written.
                await copyOperation.StartAsync(cancelToken);

                // fake coarse progress indication
                cumulativePhaseProgress += 100.0 / settingsGenerator.SettingsFiles.Count();
                var transferProgress = new TransferProgressPercentage(cumulativePhaseProgress);

                // Update progress and push to client and service.
                m_status.UpdatePhaseProgress(Phase.Copying, transferProgress).ReportTo(aggregator);
            }

            // Make sure progress goes to 100.
            m_status.UpdatePhaseProgress(Phase.Copying, new TransferProgressPercentage(100.0)).ReportTo(aggregator);

            // The result is always true; failures surface as exceptions instead.
            return true;
        }
    }
}

/*
 * Reads every fit settings file the connected device declares and merges their settings into one
 * list. The constructor checks the request and sets the status to Downloading at 0 percent.
 * RunAsync waits for the device resource, then asks the device manager which settings are
 * supported, grouped by fit file type. For each device data type of a supported file type, it
 * builds a read operation with the injected factory, runs it, and parses the returned bytes.
 * Settings are merged so each setting type appears once, and files output from the unit override
 * earlier entries. Progress rises by an equal share per file and ends at 100.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement.Fit;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Device.Settings;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Update.Garage;
using Dorleren.Omt.Util.Progress;
using NLog;
using FitSetting = DeviceManagement.Fit.FitSetting;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    public class ReadFitSettingsOperation : OperationBase<ReadFitSettingsResponse>
    {
        private readonly OperationStatus m_status;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly bool m_readUnsupportedSettings;
        private readonly IDetailedDevice m_device;

        /// <summary>
        /// Builds one file read operation per fit file. RunAsync starts each one itself instead of
        /// leaving it to wait for its own turn at the device.
        /// </summary>
        private readonly Func<ReadFileOperationRequest, ReadFileOperation> m_readFileFactory;
        
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ReadFitSettingsOperation(ReadFitSettingsOperationRequest request,
            Service.Device.IDeviceService deviceService, Func<ReadFileOperationRequest, ReadFileOperation> readFileFactory) :
            base(request, deviceService, OperationType.ReadFitSettings)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (request.Device == null)
            {
                throw new ArgumentException("request.Device");
            }

            if (readFileFactory == null)
            {
                throw new ArgumentNullException(nameof(readFileFactory));
            }

            m_device = request.Device;
            m_progress = request.Progress;
            m_readUnsupportedSettings = request.ReadUnsupportedSettings;
            m_readFileFactory = readFileFactory;

            // use the same verbiage so two different tabs checking the status of the device at the same time
            // will not generate multiple status messages in the UI
            var id = string.Format("FitSettingsReadOperation_{0}", request.Device.UnitID);
            m_status = new OperationStatus(Token, OperationType.ReadFitSettings, "Read Fit Settings", logKey: id);
            // The status starts with preparation done and Downloading at 0 percent; RunAsync
            // raises that value as each file is handled.
            m_status.PreparationComplete = true;
            m_status.UpdatePhaseProgress(Phase.Downloading,
                new TransferProgressPercentage(0));
        }

        protected override async Task<ReadFitSettingsResponse> RunAsync(CancellationToken cancelToken)
        {
            // WaitingForResource is reported only when acquisition hasn't finished yet, so a
            // device that is free at once skips that phase.
            var acquiredTask = WhenAcquiredAsync();

            if (acquiredTask.IsCompleted == false)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquiredTask;

            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                throw new IOException("The device is not connected. ReadFitSettingsOperation requires device connection");
            }

            // The device manager is looked up by the request device's UnitID, not through the
            // device fetched above.
            var deviceFitInfo = await Dorleren.Omt.Device.IO.DotNet.DeviceManagementInterop
                .GetDeviceManager(m_device.UnitID)
                .GetDeviceFitInfoAsync();

            // The lookup keys pick which device data types are read, and the whole lookup is
            // handed to every parser.
            var supportedSettings = deviceFitInfo.SupportedSettings
                .ToLookup(i => i.FitFileType);

            m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);

            var settings = new List<FitSetting>();

            var fileExtensions = supportedSettings
                .Select(x => x.Key);

            // A file type with no matching device data type is dropped; each remaining key expands
            // to all of its data type entries.
            var fitTypes = fileExtensions
                .Where(x => device.DataTypes.Contains(x))
                .SelectMany(x => device.DataTypes[x])
                .ToList();

            double cumulativePhaseProgress = 0;

            foreach (var fitType in fitTypes)
            {
                // Builds FilePath plus FileBase with the extension swapped in. For example,
                // FilePath "Dir", FileBase "Settings" and extension "FIT" give "Dir/Settings.FIT",
                // using the platform separator.
                var fitFileName = Path.ChangeExtension(fitType.FileBase, fitType.FileExtension);
                var fileToRead = Path.Combine(fitType.FilePath, fitFileName);

                var readOperationRequest = new ReadFileOperationRequest(m_device, fileToRead);
                var readOperation = m_readFileFactory(readOperationRequest);

                // Marks the child read's resource as acquired before starting it; this operation
                // has already awaited its own acquisition above.
                readOperation.ResourceAcquired();

                ReadFileResponse response;
                try
                {
                    response = await readOperation.StartAsync(cancelToken);

                    // Each file adds an equal share. With 4 files, progress goes 25, 50, 75, 100.
                    // With no files the loop never runs, so no division happens.
                    cumulativePhaseProgress += (100d/ fitTypes.Count());

                    var res = new TransferProgressPercentage(cumulativePhaseProgress);
                    m_status.UpdatePhaseProgress(Phase.Downloading, res).ReportTo(m_progress);
                }
                catch (FileNotFoundException ex)
                {
                    // A missing file whose TransferDirection equals exactly OutputFromUnit is
                    // logged and counted as done. Any other missing file is rethrown and ends the
                    // read.
                    if (fitType.TransferDirection == TransferDirectionType.OutputFromUnit)
                    {
                        Logger.Info("Couldn't find input file for fit type " + fitType.Name + ".");

                        cumulativePhaseProgress += (100d / fitTypes.Count());

                        var res = new TransferProgressPercentage(cumulativePhaseProgress);
                        m_status.UpdatePhaseProgress(Phase.Downloading, res).ReportTo(m_progress);
                        continue;
                    }
                    else
                    {
                        Logger.Warn(ex, "Error parsing fit settings file. File does not exist.");
                        throw;
                    }
                }

                using (var ms = new MemoryStream(response.Data))
                {
                    try
                    {
                        var parser = new FitSettingsParser(ms, fitType.Name, supportedSettings, m_readUnsupportedSettings);

                        // output files (from the device) take precedence
                        if (fitType.TransferDirection.HasFlag(TransferDirectionType.OutputFromUnit))
                        {
                            settings.RemoveAll(x => parser.Settings.Any(y => x.Type == y.Type));
                        }

                        settings.AddRange(parser.Settings.Where(x =>
                            settings.All(y => x.Type != y.Type)));

                    }
                    catch (Exception ex)
                    {
                        // A parse failure in any file is logged and rethrown, so no partial result
                        // is returned.
                        Logger.Warn(ex, "Error parsing fit settings file.");
                        throw;
                    }
                }
            }

            // Sets a final 100 even when no file was read.
            m_status.UpdatePhaseProgress(Phase.Downloading, new TransferProgressPercentage(100)).ReportTo(m_progress);

            return new ReadFitSettingsResponse(settings);
        }
    }
}

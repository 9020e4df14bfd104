/*
 * Installs downloadable content on a device as a continuable operation. InstallAsync first checks
 * where the content may go: with neither internal memory nor SD allowed, it returns a response
 * carrying a ConfirmInternal prerequisite sized from the contents, and ContinueAsync runs it again
 * with the caller's answer. Otherwise it activates each kind of content present to collect
 * unlocks, downloads the deliverables, then waits on WhenAcquiredAsync and writes each file and
 * its unlock files to every matching data type path in one transfer. Finally it adds the installed
 * part numbers to the device's per-connection data store and releases the resource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Service.Operation.Dlc
{
    /// <summary>
    /// Installs the content of an InstallDlcRequest: activates it (first party, third party, safety cameras), downloads it
    /// and, once the device is handed to it, writes each file and its unlock to the data type paths on the chosen volume.
    /// With neither internal memory nor the SD card allowed it stops with a ConfirmInternal prerequisite until continued.
    /// </summary>
    public class InstallDlcOperation : ContinuableOperationBase<ContinueDlcInstallRequest, InstallDlcResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly DlcOperationRequest m_request;
        private readonly IDeviceService m_deviceService;
        private readonly IDeviceIO m_io;
        private readonly IFileDownloader m_fileDownloader;
        private readonly Func<FirstPartyDlcActivator.Request, IContentActivator> m_firstPartyActivator;
        private readonly Func<GeneralActivator.Request, IContentActivator> m_generalActivator;
        private readonly Func<SafetyCameraActivator.Request, IContentActivator> m_safetyCameraActivator;
        private readonly OperationStatus m_status;
        /// <summary>
        /// These are writable because ContinueAsync overwrites them with the caller's answer; they
        /// start from the request's AllowInternal and AllowSD.
        /// </summary>
        private bool m_allowInternal;
        private bool m_allowSd;

        public InstallDlcOperation(DlcOperationRequest request, IDeviceService deviceService, IDeviceIO io, IFileDownloader fileDownloader,
            Func<FirstPartyDlcActivator.Request, IContentActivator> firstPartyActivator,
            Func<GeneralActivator.Request, IContentActivator> generalActivator,
            Func<SafetyCameraActivator.Request, IContentActivator> safetyCameraActivator)
            : base(request, deviceService, null, OperationType.InstallDlc)
        {
            m_request = request;
            m_deviceService = deviceService;
            m_io = io ?? throw new ArgumentNullException(nameof(io));
            m_fileDownloader = fileDownloader ?? throw new ArgumentNullException(nameof(fileDownloader));
            m_firstPartyActivator = firstPartyActivator;
            m_generalActivator = generalActivator;
            m_safetyCameraActivator = safetyCameraActivator;
            m_allowInternal = request.AllowInternal;
            m_allowSd = request.AllowSD;
            // The status name is the first-party download part number, else the first safety
            // camera region's part number, else null, as for a request holding only third-party
            // content.
            var name = request.FirstPartyDlcDownloadPartNumber ?? request.SafetyCameraRegions?.FirstOrDefault()?.PartNumber;
            m_status = new OperationStatus(Token, OperationType.InstallDlc, name);
        }

        /// <summary>Every item to write: first-party content with its additional content, third-party content, regions.</summary>
        private IEnumerable<IDlcContent> Contents =>
            (m_request.FirstPartyDlcContent ?? Enumerable.Empty<FirstPartyDlcContent>()).SelectMany(c => new[] { c }.Concat(c.AdditionalContent)).Cast<IDlcContent>()
            .Concat(m_request.ThirdPartyDlcContent ?? Enumerable.Empty<ThirdPartyDlcContent>())
            .Concat(m_request.SafetyCameraRegions ?? Enumerable.Empty<Dorleren.Omt.Service.Dlc.SafetyCamera.SafetyCameraRegion>());

        protected override Task<InstallDlcResponse> RunAsync(CancellationToken cancelToken) => InstallAsync(cancelToken);

        protected override Task<InstallDlcResponse> ContinueAsync(ContinueDlcInstallRequest continueInfo, CancellationToken cancelToken)
        {
            // A null continueInfo, or a null answer in it, keeps the earlier choice, so a continue
            // that answers nothing stops again at the same prerequisite.
            m_allowInternal = continueInfo?.AllowInternal ?? m_allowInternal;
            m_allowSd = continueInfo?.AllowSD ?? m_allowSd;
            return InstallAsync(cancelToken);
        }

        private async Task<InstallDlcResponse> InstallAsync(CancellationToken cancelToken)
        {
            // Only contents with a DownloadKey are kept, since files and unlocks are matched to
            // content by that key below.
            var contents = Contents.Where(c => c.DownloadKey != null).ToList();
            if (!m_allowInternal && !m_allowSd)
            {
                // Null sizes count as 0: sizes 100, null and 50 ask the caller to confirm 150.
                return new InstallDlcResponse(Token, new[] { Prerequisite.CreateConfirmInternal(contents.Sum(c => c.Size ?? 0), null) });
            }
            // Internal memory wins when both are allowed; SD is used only when internal is not.
            var volume = m_allowInternal ? StorageLocation.Internal : StorageLocation.Sd;

            m_status.SetPhase(Phase.Activating).ReportTo(m_request.Progress);
            var unlocks = new List<Unlock>();
            // Activators run one after another in the order GetActivators yields them. Their
            // unlocks are pooled, a null result adds none, and the second tuple element is
            // ignored.
            foreach (var activator in GetActivators())
            {
                var (activated, _) = await activator.ActivateAsync();
                unlocks.AddRange(activated ?? Enumerable.Empty<Unlock>());
            }

            m_status.SetPhase(Phase.Downloading).ReportTo(m_request.Progress);
            var progress = new Progress<ITransferProgress>(p => m_status.UpdatePhaseProgress(Phase.Downloading, p).ReportTo(m_request.Progress));
            // All deliverables download before WhenAcquiredAsync is awaited, so the download does
            // not wait on the device.
            var files = await m_fileDownloader.DownloadDeliverablesAsync(contents, cancelToken, progress);

            await WhenAcquiredAsync();
            // A null device ends the operation with an IOException after download and activation
            // have already happened.
            var device = await GetDeviceAsync(cancelToken) ?? throw new IOException("The device of the DLC install is not connected.");
            m_status.SetPhase(Phase.Copying).ReportTo(m_request.Progress);
            var transfers = new List<TransferObject>();
            foreach (var content in contents)
            {
                // The file and the unlock are both found by the content's DownloadKey; when no
                // unlock matches, only the file is written.
                var file = files.FirstOrDefault(f => f.DownloadableKey == content.DownloadKey);
                var unlock = unlocks.FirstOrDefault(u => u.Key == content.DownloadKey);
                // Each data type name is looked up on the device and only its first entry is used.
                // Names yielding no entry are skipped, and content with several matching types is
                // written once per type.
                foreach (var dataType in content.DataTypes.Select(name => device.DataTypes[name].FirstOrDefault()).Where(t => t != null))
                {
                    var destination = content.GetDestinationPath(device, dataType, volume);
                    Logger.Info("Writing DLC {0} to {1} on device {2}", content.DownloadKey, destination, device.UnitID);
                    transfers.Add(TransferObject.CreateFileTransferObject(file.FilePath, destination, volume));
                    transfers.AddRange(unlock?.GetUnlockTransferables(destination, volume) ?? Enumerable.Empty<TransferObject>());
                }
            }
            // All files and unlocks go to the device in one TransferFiles call, made after every
            // destination is known.
            m_io.TransferFiles(device.MountPoint, transfers, null);
            await RecordInstalledAsync(device);
            // The device resource is released only after the install has been recorded.
            ReleaseResource();
            return new InstallDlcResponse(Token);
        }

        /// <summary>
        /// Lazily yields at most one activator per kind of content, only for non-empty lists, in
        /// the order first party, third party, safety cameras. Each request carries the base
        /// class's Device and the request's Locale.
        /// </summary>
        private IEnumerable<IContentActivator> GetActivators()
        {
            if (m_request.FirstPartyDlcContent?.Any() == true)
            {
                yield return m_firstPartyActivator(new FirstPartyDlcActivator.Request { Device = Device, DlcContent = m_request.FirstPartyDlcContent, DownloadPartNumber = m_request.FirstPartyDlcDownloadPartNumber, Locale = m_request.Locale });
            }
            if (m_request.ThirdPartyDlcContent?.Any() == true)
            {
                yield return m_generalActivator(new GeneralActivator.Request { Device = Device, DownloadKeys = m_request.ThirdPartyDlcContent.Select(c => c.DownloadKey), Locale = m_request.Locale, ActivationUrl = m_request.ThirdPartyActivationUrl, ActivationToken = m_request.ThirdPartyActivationToken });
            }
            if (m_request.SafetyCameraRegions?.Any() == true)
            {
                yield return m_safetyCameraActivator(new SafetyCameraActivator.Request { Device = Device, Locale = m_request.Locale, Regions = m_request.SafetyCameraRegions });
            }
        }

        /// <summary>Adds the installed part numbers to the list that DlcService reads under InstalledDlcKey.</summary>
        private async Task RecordInstalledAsync(IDevice device)
        {
            // Reads the device's per-connection store, merges the installed list into it and
            // writes it back.
            var current = await m_deviceService.GetPerConnectionDataAsync(new GetPerConnectionDataRequest { Device = device });
            var store = new DataStore(current.DataStore);
            var installed = (m_request.FirstPartyDlcContent ?? Enumerable.Empty<FirstPartyDlcContent>()).Select(c => c.PartNumber)
                .Concat((m_request.SafetyCameraRegions ?? Enumerable.Empty<Dorleren.Omt.Service.Dlc.SafetyCamera.SafetyCameraRegion>()).Select(r => r.PartNumber));
            // New part numbers come first, then the stored ones, with duplicates dropped: new A
            // and B with stored B and C give A, B, C. Third-party content is not recorded.
            store.AddStringList(DlcService.InstalledDlcKey, installed.Concat(store.GetStringList(DlcService.InstalledDlcKey) ?? new List<string>()).Distinct().ToList());
            await m_deviceService.SetPerConnectionDataAsync(new SetPerConnectionDataRequest { Device = device, DataStore = store });
        }
    }
}

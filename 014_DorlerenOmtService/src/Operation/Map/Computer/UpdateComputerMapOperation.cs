/*
 * Downloads the files of a computer map update listed in its manifest, picks out the map bundle
 * name, the installer and the TDB file, then activates the map to obtain its unlocks. The
 * constructor validates its inputs and builds one OperationStatus. RunAsync seeds that status with
 * Downloading and Copying progress and moves it into Downloading and, when needed, Activating,
 * reporting each change to the request's progress sink. Download progress flows from the file
 * downloader through a Progress callback into the same status. The result carries the bundle name,
 * both file paths and the unlocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation.Dlc;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Shared.Net;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Computer
{
    /// <summary>
    /// Operation to update a computer map.
    /// </summary>
    public class UpdateComputerMapOperation : OperationBase<UpdateComputerMapResponse>
    {
        /// <summary>
        /// The logger for this class.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Never null after construction; its manifest, key, download hosts and part number drive
        /// the whole run.
        /// </summary>
        private readonly IComputerMapUpdate m_update;

        private readonly IFileDownloader m_fileDownloader;

        private readonly HttpClient m_httpClient;

        private readonly OperationStatus m_status;

        private readonly IDevice m_device;

        /// <summary>
        /// Builds the activator from the update, its part number and the device; RunAsync calls it
        /// once, after all files are found.
        /// </summary>
        private readonly Func<MapActivator.Request, IContentActivator> m_mapActivatorFactory;

        private readonly IProgress<IOperationStatus> m_progress;

        private readonly string m_logKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateComputerMapOperation"/> class.
        /// </summary>
        /// <param name="request">The specification for this operation.</param>
        /// <param name="deviceService">The device service.</param>
        /// <param name="fileDownloader">A <see cref="IFileDownloader"/> to use for downloading files.</param>
        /// <param name="httpClient">The http client to use.</param>
        /// <param name="mapActivatorFactory">A delegate to retrieve a <see cref="IContentActivator"/> from.</param>
        public UpdateComputerMapOperation(
            ComputerMapOperationRequest request,
            IDeviceService deviceService,
            IFileDownloader fileDownloader,
            HttpClient httpClient,
            Func<MapActivator.Request, IContentActivator> mapActivatorFactory) : base(
            request.Device,
            deviceService,
            OperationType.ComputerMapUpdate,
            (ITelemetryClient)null)
        {
            m_device = request.Device;

            var update = request.Update;
            // A null update throws ArgumentException rather than ArgumentNullException.
            if (update == null)
            {
                throw new ArgumentException("request.Update cannot be null");
            }

            m_update = update;

            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            m_fileDownloader = fileDownloader ?? throw new ArgumentNullException(nameof(fileDownloader));
            m_progress = request.Progress;
            m_mapActivatorFactory = mapActivatorFactory ?? throw new ArgumentNullException(nameof(mapActivatorFactory));
            // Identifies this run in the status; for example, unit 42 and part ABC give
            // ComputerMapUpdateOperation_42_ABC.
            m_logKey = $"ComputerMapUpdateOperation_{request.Device.UnitID}_{request.Update.PartNumber}";

            // Preparation is marked complete at creation, and RunAsync goes straight to the
            // manifest download.
            m_status = new OperationStatus(Token, OperationType.ComputerMapUpdate, request.Update.DisplayName, m_logKey)
            {
                PreparationComplete = true,
            };
        }

        /// <inheritdoc />
        protected override async Task<UpdateComputerMapResponse> RunAsync(CancellationToken cancelToken)
        {
            // Resolves the manifest into the list of deliverables, using the update key and the
            // download hosts.
            var files = await m_httpClient.DownloadManifestAsync(m_update.Manifest, m_update.UpdateKey, m_update.DownloadHosts);
            // The total of the listed sizes becomes the byte total for the Downloading phase; a
            // null sum counts as 0.
            var size = files.Sum(x => x.Size) ?? 0;

            // Set initial progress to avoid 0/0 reports.
            m_status.UpdatePhaseProgress(Phase.Downloading, new TransferProgressBytes(0, size, 0));
            m_status.UpdatePhaseProgress(Phase.Copying, new TransferProgressPercentage(0));

            m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);
            // Each download report replaces the Downloading progress and is forwarded at once, so
            // the client sees byte counts as they arrive.
            var downloadProgress = new Progress<ITransferProgress>(p =>
            {
                m_status.UpdatePhaseProgress(Phase.Downloading, p).ReportTo(m_progress);
            });

            // The download starts before the wait for the operation's resource, so the two run at
            // the same time.
            var downloadTask = m_fileDownloader.DownloadDeliverablesAsync(files, cancelToken, downloadProgress);

            var waiter = WhenAcquiredAsync();
            // If the resource is acquired before the download finishes, it is released right away;
            // if the download finishes first, nothing is released here.
            if (await Task.WhenAny(downloadTask, waiter) == waiter)
            {
                ReleaseResource();
            }

            // A null result from the downloader becomes an empty list, so the lookups below see no
            // files rather than a null sequence.
            var downloadedFiles = (await downloadTask)?.ToList() ?? Enumerable.Empty<IDownloadFile>().ToList();
            var gmapFile = downloadedFiles.FirstOrDefault(x => x.FilePath.Contains(".gmap"));
            // The bundle name is the path segment that contains .gmap. For example,
            // C:\Maps\City.gmap\part.img splits into C:, Maps, City.gmap and part.img, which
            // yields City.gmap. Both separator kinds are honoured.
            var bundleName = gmapFile.FilePath.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).FirstOrDefault(z => z.Contains(".gmap"));
            // The installer needs an .msi extension in any letter case and a file name containing
            // Update with that exact casing, so MapUpdate.MSI qualifies while Setup.msi does not.
            var msiFile = downloadedFiles.FirstOrDefault(x =>
                Path.GetExtension(x.FilePath).Equals(".msi", StringComparison.InvariantCultureIgnoreCase) &&
                Path.GetFileName(x.FilePath).Contains("Update"));

            // A missing installer or TDB file is treated as bad server data and ends the run
            // before any activation request.
            if (msiFile == null)
            {
                throw new InvalidServerDataException($"Unable to find MSI file for computer install: {m_update.UpdateKey}.");
            }

            var tdbFile = downloadedFiles.FirstOrDefault(x => Path.GetExtension(x.FilePath).Equals(".tdb", StringComparison.InvariantCultureIgnoreCase));
            if (tdbFile == null)
            {
                throw new InvalidServerDataException($"Unable to find TDB file for computer install: {m_update.UpdateKey}.");
            }

            // The final part of the computer map update is to send an activation request to get the unlocks for the map.
            var activation = m_mapActivatorFactory(
                new MapActivator.Request
                {
                    MapUpdate = m_update,
                    MapPartNumber = m_update.PartNumber,
                    Device = m_device,
                }).ActivateAsync();

            // Only show the progress if the activation has not completed right away.
            if (!activation.IsCompleted)
            {
                m_status.SetPhase(Phase.Activating).ReportTo(m_progress);
            }

            // Only the first item of the activation result, the unlocks, is used.
            var unlocks = (await activation).Item1;

            // The response constructor throws if the bundle name or either path is empty, or if
            // the unlocks are null.
            return new UpdateComputerMapResponse(bundleName, msiFile.FilePath, tdbFile.FilePath, unlocks);
        }
    }
}

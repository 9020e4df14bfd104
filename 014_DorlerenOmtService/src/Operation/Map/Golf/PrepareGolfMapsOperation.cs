/*
 * Works out whether a set of golf map updates will fit on a connected device and, if not, deletes
 * the files of the updates the client picks. RunAsync waits for the resource and the device, then
 * projects each update's chosen content. It adds the image and unshared additional content to the
 * required space, and the unshared removable files to the expected free space. If the maps don't
 * fit, it stores the projections and the expected free space in fields and returns the candidate
 * maps. ContinueAsync later reads that state, checks the client's removal choice against it and
 * deletes the matching removable files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Map;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
    public class PrepareGolfMapsOperation : ContinuableOperationBase<ContinueGolfPreparationRequest, GolfPreparationResult>
    {
        /// <summary>
        /// The logger for this class.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The golf map updates.
        /// </summary>
        private readonly IReadOnlyList<IDeviceMapUpdate> m_updates;

        /// <summary>
        /// The device IO.
        /// </summary>
        private readonly IDeviceIO m_deviceIO;

        /// <summary>
        /// The device service.
        /// </summary>
        private readonly IDeviceService m_deviceService;

        /// <summary>
        /// Current status of the operation.
        /// </summary>
        private readonly OperationStatus m_status;

        /// <summary>
        /// The progress to report to.
        /// </summary>
        private readonly IProgress<IOperationStatus> m_progress;

        /// <summary>
        /// Native size of map content required for all maps.
        /// </summary>
        private long m_expectedFreeSpace;

        /// <summary>
        /// Projections for all map content, indexed by partNumber.
        /// </summary>
        private IDictionary<string, IProjection> m_projections;

        /// <summary>
        /// The device must support course view updates and at least one update must be given;
        /// otherwise the constructor throws ArgumentException.
        /// </summary>
        public PrepareGolfMapsOperation(PrepareGolfOperationRequest request, IDeviceService deviceService, IDeviceIO deviceIO) : base(request, deviceService, null, OperationType.PrepareGolf)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (!request.Updates.Any())
            {
                throw new ArgumentException("No updates provided.");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (deviceIO == null)
            {
                throw new ArgumentNullException(nameof(deviceIO));
            }

            if (!request.Device.Capabilities.SupportsCourseViewUpdates)
            {
                throw new ArgumentException("Only Golf devices can prepare maps");
            }

            m_updates = request.Updates;
            m_deviceService = deviceService;
            m_deviceIO = deviceIO;
            // One status object serves the whole operation and is shared by RunAsync and
            // ContinueAsync.
            m_status = new OperationStatus(Token, OperationType.PrepareGolf, "Prepare Golf");
            m_progress = request.Progress;
        }

        /// <inheritdoc />
        protected override async Task<GolfPreparationResult> RunAsync(CancellationToken cancelToken)
        {
            m_status.SetPhase(Phase.Preparing);

            // WaitingForResource is pushed only while the resource isn't yet held, and it is
            // removed once acquired, leaving Preparing as the current phase.
            var acquireResourceTask = WhenAcquiredAsync();
            if (!acquireResourceTask.IsCompleted)
            {
                m_status.PushPhase(Phase.WaitingForResource).ReportTo(m_progress);
                await acquireResourceTask.ConfigureAwait(false);
                m_status.RemovePhase(Phase.WaitingForResource);
            }

            // If no device is connected, this waits for the one matching the token's client id to
            // attach; ContinueAsync repeats the same pattern.
            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                m_status.PushPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);
                device = await WhenDeviceAttachedAsync(Convert.ToUInt32(Token.ClientId), cancelToken).ConfigureAwait(false);
                m_status.RemovePhase(Phase.WaitingForDeviceConnection);
            }

            m_status.ReportTo(m_progress);

            // This is the starting point of the fit check: the current free internal space, which
            // grows below by the files each projection could remove.
            var expectedFreeSpace = m_deviceIO.FreeInternalSpace(device.MountPoint);
            Logger.Info($"Free space on device before update: {expectedFreeSpace}");

            long requiredSpace = 0;
            var golfMaps = new List<GolfMapUpdateLite>();
            var projections = new Dictionary<string, IProjection>();

            foreach (var update in m_updates)
            {
                cancelToken.ThrowIfCancellationRequested();

                // The recommended content is preferred, then the first one. An empty content list
                // yields null.
                var content = update.AllContent.FirstOrDefault(x => x.IsRecommended) ?? update.AllContent.FirstOrDefault();
                if (content == null)
                {
                    Logger.Warn($"No content found for [{update.DisplayName}]. Skipping...");
                    continue;
                }

                // Re-read the device details because the available space changes after every projection.
                var req = new GetDetailedDeviceRequest
                {
                    Device = device
                };

                var res = await m_deviceService.GetDeviceDetailsAsync(req);

                // A failed re-read stops the whole operation with IOException instead of skipping
                // this update.
                if (res.Device == null)
                {
                    throw new IOException("Could not read device.");
                }

                var projector = new Projector();
                // A new Projector is used per update; the projection gives the image size, the
                // additional content and the removable internal files for this content on this
                // device.
                var projection = await projector.ProjectMapAsync(update, res.Device, m_deviceIO, content);

                // Exclude shared additional content already projected by other map content.
                var projectedAdditionalContent = projections.SelectMany(x => x.Value.MapContent.AdditionalContent.Select(y => y.PartNumber)).ToList();

                // Additional content shared with an earlier projection counts only once. For
                // example, maps A (image 400) and B (image 300) that both need part X of size 100
                // add 400+100 and then 300, for 800 in all.
                requiredSpace += projection.MapContent.ImageSize + projection.MapContent.AdditionalContent.Where(x => !projectedAdditionalContent.Contains(x.PartNumber)).Sum(y => y.Size ?? 0);

                // Exclude removable files already projected by other map content.
                expectedFreeSpace += projection.RemovableInternalFilesDictionary.Where(x => !projections.SelectMany(y => y.Value.RemovableInternalFiles).Contains(x.Key)).Sum(z => z.Value);

                // Projections are keyed by the chosen content's part number; a later content with
                // the same part number replaces the earlier projection.
                projections[content.PartNumber] = projection;

                Logger.Info($"{content.DisplayName} requires {projection.TotalSizeOfMapContent} bytes");
                Logger.Info($"Removing {content.DisplayName} will free {projection.SizeOfRemovableInternalFiles} bytes");

                var golfMap = GolfMapUpdateLite.FromMapContent(content);
                golfMaps.Add(golfMap);
            }

            cancelToken.ThrowIfCancellationRequested();

            // Equal space counts as not fitting. Continuing the example, 600 free plus 50
            // removable from A gives 650, which is below 800, so MapsDoNotFit is returned with the
            // candidate maps.
            if (expectedFreeSpace <= requiredSpace)
            {
                Logger.Info($"All maps will not fit: expected free ({expectedFreeSpace}) < required ({requiredSpace})");

                // Store result in state so it's available in any calls to ContinueAsync.
                m_expectedFreeSpace = expectedFreeSpace;
                // Only this branch stores state. ContinueAsync reads m_projections and
                // m_expectedFreeSpace, so it depends on an earlier RunAsync that returned
                // MapsDoNotFit.
                m_projections = projections;

                return new GolfPreparationResult(Token, GolfPreparationResult.Status.MapsDoNotFit, expectedFreeSpace, golfMaps);
            }

            Logger.Info($"All maps will fit: expected free ({expectedFreeSpace}) > required ({requiredSpace})");
            // When everything fits, nothing needs removing, so no free space and no map list are
            // returned.
            return new GolfPreparationResult(Token, GolfPreparationResult.Status.Complete, 0, null);
        }

        /// <inheritdoc />
        protected override async Task<GolfPreparationResult> ContinueAsync(ContinueGolfPreparationRequest info, CancellationToken cancelToken)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // A null or empty removal list is rejected before any state is read.
            if (info.UpdatesToRemove == null || !info.UpdatesToRemove.Any())
            {
                throw new ArgumentException("No updates to remove provided.");
            }

            // This operation can be retried by the client, so don't assume a valid state.
            // All we know from the client is what updates it wants to remove in this operation.
            if (!info.UpdatesToRemove.All(x => m_projections.ContainsKey(x.PartNumber)))
            {
                // Every requested part number must be a key stored by RunAsync. One unknown number
                // rejects the whole request, and the message lists all requested numbers.
                throw new InvalidOperationException($"Update part numbers {string.Join(", ", info.UpdatesToRemove.Select(x => x.PartNumber))} does not match any known updates.");
            }

            // Double check provided updates will free enough space.
            var spaceFreed = 0L;
            // Sums TotalSizeOfMapContent of the projections being kept, those not named for
            // removal, and compares the sum with the stored expected free space. For example,
            // keeping only B at 300 against 650 passes, while a kept total above 650 throws.
            foreach (var pair in m_projections)
            {
                if (info.UpdatesToRemove.All(x => pair.Key != x.PartNumber))
                {
                    spaceFreed += pair.Value.TotalSizeOfMapContent;
                }
            }

            if (spaceFreed > m_expectedFreeSpace)
            {
                throw new InvalidOperationException("Updates chosen to remove do not free enough space for remaining updates.");
            }

            // The device is looked up again, because it may have been detached since RunAsync.
            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                m_status.PushPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);
                device = await WhenDeviceAttachedAsync(Convert.ToUInt32(Token.ClientId), cancelToken).ConfigureAwait(false);
                m_status.RemovePhase(Phase.WaitingForDeviceConnection);
            }

            m_status.CanBeCanceled = false; // Because now we're removing things.
            m_status.SetPhase(Phase.Finalizing).ReportTo(m_progress);

            // Remove files.
            foreach (var update in info.UpdatesToRemove)
            {
                // The token is still checked before each update's files are removed, so a cancel
                // takes effect between updates.
                cancelToken.ThrowIfCancellationRequested();

                foreach (var file in m_projections[update.PartNumber].RemovableInternalFiles)
                {
                    // Files that are already gone are skipped, so repeating a removal doesn't fail
                    // on missing files.
                    if (m_deviceIO.FileExistsInternal(device.MountPoint, file))
                    {
                        m_deviceIO.DeleteFileInternal(device.MountPoint, file);
                    }
                }
            }

            // Returns Complete, with no space figure or map list, once the files are removed.
            return new GolfPreparationResult(Token, GolfPreparationResult.Status.Complete, 0, null);
        }
    }
}

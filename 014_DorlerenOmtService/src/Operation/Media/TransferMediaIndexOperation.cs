/*
 * Copies a media index onto a device and reports which items were written and which failed.
 * RunAsync waits for the resource, checks connection and music support, then runs
 * TransferMediaIndexAsync in the Copying phase. That method walks audiobooks, podcasts, tracks and
 * playlists in that order, each group only if the device XML lists its data type, and sorts items
 * into success and failure lists. A connection-change subscription, taken in the constructor and
 * dropped in Dispose, sets a flag that fails the remaining items once the device is detached.
 * RunAsync then derives the overall response state from the failures.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement.Mtp.Music;
using NLog;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.Progress;
using XmlDevice = DeviceXmlUtil.XmlDevice;
using AudioBook = Dorleren.Omt.Service.Media.AudioBook;
using Podcast = Dorleren.Omt.Service.Media.Podcast;
using Track = Dorleren.Omt.Service.Media.Track;

namespace Dorleren.Omt.Service.Operation.Media
{
    public class TransferMediaIndexOperation : OperationBase<MediaOperationResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const double m_maxSearchTime = 2;


        private readonly Service.Media.MediaIndex m_mediaIndex;
        private readonly IDeviceIO m_io;

        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly string m_logKey;
        private readonly ISubService m_subService;
        private readonly XmlDevice _xmlDevice;
        /// <summary>
        /// RunAsync sets this to Successful before copying. The loops overwrite it with Cancelled
        /// or StorageLimitFailure, the last assignment winning, and RunAsync may change it to
        /// GenericFailure afterwards.
        /// </summary>
        private TransferResponseState m_responseState;
        /// <summary>
        /// Set by the message handler and read on each loop iteration; after construction nothing
        /// resets it, so once true it stays true.
        /// </summary>
        private bool m_deviceDisconnected;
        /// <summary>
        /// Both indexes are null until TransferMediaIndexAsync finishes; RunAsync reads them only
        /// after awaiting it.
        /// </summary>
        private Service.Media.MediaIndex m_successfulTransfers;
        private Service.Media.MediaIndex m_failedTransfers;


        /// <exception cref="ArgumentNullException">Thrown if any of the required parameters are null</exception>
        public TransferMediaIndexOperation(MediaOperationRequest request, IDeviceIO io,
            IDeviceService deviceService, ISubService subService) :
            base(request, deviceService, OperationType.MediaTransfer)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            m_mediaIndex = request.Media;
            m_progress = request.Progress;
            m_subService = subService;
            _xmlDevice = request.Device.XmlDevice;
            m_io = io ?? throw new ArgumentNullException(nameof(io));

            // Keyed by the XML device Id, for example TransferMediaIndexOperation_42; the same Id
            // is matched against detached units in DeviceConnectionChanged.
            m_logKey = $"{nameof(TransferMediaIndexOperation)}_{_xmlDevice.Id}";
            m_status = new OperationStatus(Token, OperationType.MediaTransfer, "Transfer MediaIndex", m_logKey);
            m_status.PreparationComplete = true;
            m_deviceDisconnected = false;
            // Subscribing in the constructor catches a detach at any point after construction,
            // including while RunAsync is copying.
            subService.Subscribe<DeviceConnectionChangedMessage>(DeviceConnectionChanged);
        }

        private void DeviceConnectionChanged(DeviceConnectionChangedMessage message)
        {
            // Any detached unit whose UnitID equals this device's XML Id marks the operation as
            // disconnected; messages about other units leave the flag unchanged.
            if (message.Detached.Any(i => i.UnitID == _xmlDevice.Id))
            {
                m_deviceDisconnected = true;
            }
        }

        protected override async Task<MediaOperationResponse> RunAsync(CancellationToken cancelToken)
        {
            // The acquire task is held before awaiting so its state can be checked:
            // WaitingForResource is reported only when the resource is not already available.
            var acquire = WhenAcquiredAsync();

            if (!acquire.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquire;

            // A null device counts as not connected and fails the run with IOException before
            // anything is copied.
            if (await GetDeviceAsync(cancelToken) == null)
            {
                throw new IOException("Device is not connected");
            }

            if (!_xmlDevice.SupportsMusic())
            {
                throw new IOException("Device is not music capable");
            }

            // Reset here so the transfer loops start from Successful and only downgrade it.
            m_responseState = TransferResponseState.Successful;

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
            await TransferMediaIndexAsync(cancelToken);

            // Failures with no more specific reason, such as a copy exception or a detached
            // device, become GenericFailure. For example, one failed track with no storage or
            // cancellation event gives GenericFailure, while an empty failed index keeps
            // Successful.
            if (!m_failedTransfers.IsEmpty &&
                m_responseState != TransferResponseState.StorageLimitFailure &&
                m_responseState != TransferResponseState.Cancelled)
            {
                m_responseState = TransferResponseState.GenericFailure;
            }

            return new MediaOperationResponse(Token, m_successfulTransfers, m_failedTransfers, m_responseState);
        }
        /// <summary>
        /// Unsubscribing on disposal stops connection messages from reaching this operation's
        /// handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_subService.Unsubscribe<DeviceConnectionChangedMessage>(DeviceConnectionChanged);

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds fresh success and failure lists for each media kind and stores them as indexes at
        /// the end. An item already on the device, or one whose kind the device does not list,
        /// lands in neither list.
        /// </summary>
        private async Task TransferMediaIndexAsync(CancellationToken cancelToken)
        {
            var playlistsToTransfer = m_mediaIndex.Playlists;

            var successfulAudioBooks = new List<AudioBook>();
            var successfulPodcasts = new List<Podcast>();
            var successfulTracks = new List<Track>();
            var successfulPlaylists = new List<Service.Media.Playlist>();

            var failedAudioBooks = new List<AudioBook>();
            var failedPodcasts = new List<Podcast>();
            var failedTracks = new List<Track>();
            var failedPlaylists = new List<Service.Media.Playlist>();

            // Each progress callback updates Copying phase progress in the shared status and
            // reports it to the caller's progress sink.
            var progress = new ProgressDelegate(x =>
                m_status.UpdatePhaseProgress(Phase.Copying, x).ReportTo(m_progress)
            );

            // Progress advances by each item's FileSize against the index's CollectiveContentSize.
            // Items skipped for cancellation or disconnection never advance it, and playlists
            // never do.
            var progressTransporter = new ProgressTransporter(progress, m_mediaIndex.CollectiveContentSize);
            // The mount point comes from the base class's Device property, not from the request.
            var deviceManager = this.Device.MountPoint.GetMusicDeviceManager();

            // Each media group runs only if the device XML's mass storage data types contain its
            // key; the three item loops below repeat the same checks in the same order.
            if (_xmlDevice.MassStorageMode.DataTypes.ContainsKey("MEDIA_AUDIOBOOK"))
            {
                foreach (var book in m_mediaIndex.AudioBooks)
                {
                    // Cancellation does not break the loop: each remaining item in this and later
                    // groups is recorded as failed, and the state becomes Cancelled.
                    if (cancelToken.IsCancellationRequested)
                    {
                        m_responseState = TransferResponseState.Cancelled;
                        failedAudioBooks.Add(book);
                        continue;
                    }

                    // After a detach the item fails without touching the device and the state is
                    // left as it is, so RunAsync reports GenericFailure unless cancellation or a
                    // storage failure was recorded.
                    if (m_deviceDisconnected)
                    {
                        failedAudioBooks.Add(book);
                        continue;
                    }
                    // Any exception from the path lookup, the existence check or the write is
                    // swallowed and counts as a failure for this item only.
                    try
                    {
                        var deviceDestPath = book.GetDevicePath(_xmlDevice);
                        // An item already present at its device path is skipped without counting
                        // as success or failure, but the finally block still advances progress by
                        // its size.
                        if (await deviceManager.GetMediaItemExistsAsync(deviceDestPath))
                        {
                            continue;
                        }

                        // Space is checked per item, so a smaller item can still copy after a
                        // larger one failed for space. With 300 bytes free, a 500-byte book fails
                        // and a following 200-byte book is written, while the state stays
                        // StorageLimitFailure.
                        if (!HasEnoughStorageSpace(book))
                        {
                            m_responseState = TransferResponseState.StorageLimitFailure;
                            failedAudioBooks.Add(book);
                            continue;
                        }

                        await deviceManager.WriteMediaItemAsync(book, book.Path, deviceDestPath);
                        successfulAudioBooks.Add(book);
                    }
                    catch
                    {
                        failedAudioBooks.Add(book);
                    }
                    finally
                    {
                        // Runs for written, skipped, space-failed and thrown items alike, keeping
                        // progress in step with the items examined.
                        progressTransporter.IncreaseCumulative(book.FileSize);
                    }
                }
            }

            if (_xmlDevice.MassStorageMode.DataTypes.ContainsKey("MEDIA_PODCAST"))
            {
                foreach (var podcast in m_mediaIndex.Podcasts)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        m_responseState = TransferResponseState.Cancelled;
                        failedPodcasts.Add(podcast);
                        continue;
                    }

                    if (m_deviceDisconnected)
                    {
                        failedPodcasts.Add(podcast);
                        continue;
                    }
                    try
                    {
                        var deviceDestPath = podcast.GetDevicePath(_xmlDevice);
                        if (await deviceManager.GetMediaItemExistsAsync(deviceDestPath))
                        {
                            continue;
                        }

                        if (!HasEnoughStorageSpace(podcast))
                        {
                            m_responseState = TransferResponseState.StorageLimitFailure;
                            failedPodcasts.Add(podcast);
                            continue;
                        }

                        await deviceManager.WriteMediaItemAsync(podcast, podcast.Path, deviceDestPath);
                        successfulPodcasts.Add(podcast);
                    }
                    catch
                    {
                        failedPodcasts.Add(podcast);
                    }
                    finally
                    {
                        progressTransporter.IncreaseCumulative(podcast.FileSize);
                    }
                }
            }

            if (_xmlDevice.MassStorageMode.DataTypes.ContainsKey("MEDIA_TRACK"))
            {
                foreach (var track in m_mediaIndex.Tracks)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        m_responseState = TransferResponseState.Cancelled;
                        failedTracks.Add(track);
                        continue;
                    }

                    if (m_deviceDisconnected)
                    {
                        failedTracks.Add(track);
                        continue;
                    }
                    try
                    {
                        var deviceDestPath = track.GetDevicePath(_xmlDevice);
                        if (await deviceManager.GetMediaItemExistsAsync(deviceDestPath))
                        {
                            continue;
                        }

                        if (!HasEnoughStorageSpace(track))
                        {
                            m_responseState = TransferResponseState.StorageLimitFailure;
                            failedTracks.Add(track);
                            continue;
                        }

                        await deviceManager.WriteMediaItemAsync(track, track.Path, deviceDestPath);
                        successfulTracks.Add(track);
                    }
                    catch
                    {
                        failedTracks.Add(track);
                    }
                    finally
                    {
                        progressTransporter.IncreaseCumulative(track.FileSize);
                    }
                }
            }

            // Playlists come from the request index as given, including tracks whose copy failed
            // or whose kind was skipped. There is no existence check, so every playlist is written
            // on every run.
            if (_xmlDevice.MassStorageMode.DataTypes.ContainsKey("MEDIA_PLAYLIST"))
            {
                foreach (var playlist in playlistsToTransfer)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        m_responseState = TransferResponseState.Cancelled;
                        failedPlaylists.Add(playlist);
                        continue;
                    }

                    if (m_deviceDisconnected)
                    {
                        failedPlaylists.Add(playlist);
                        continue;
                    }
                    try
                    {
                        // The check uses the playlist's own FileSize, not the size of the file
                        // generated below.
                        if (!HasEnoughStorageSpace(playlist))
                        {
                            m_responseState = TransferResponseState.StorageLimitFailure;
                            failedPlaylists.Add(playlist);
                            continue;
                        }

                        // GetTempFileName creates an empty temporary file, which is then
                        // overwritten with the playlist contents before the copy.
                        var localTempFile = Path.GetTempFileName();
                        File.WriteAllBytes(localTempFile, StreamPlaylist(playlist));
                        await deviceManager.WriteMediaItemAsync(playlist, localTempFile, playlist.GetDevicePath(_xmlDevice));
                        successfulPlaylists.Add(playlist);
                        File.Delete(localTempFile);
                    }
                    catch
                    {
                        failedPlaylists.Add(playlist);
                    }
                }
            }

            // Stored in fields rather than returned; RunAsync reads them after this method
            // completes.
            m_successfulTransfers = new Service.Media.MediaIndex(successfulAudioBooks,
                successfulPodcasts,
                successfulTracks,
                successfulPlaylists);
            m_failedTransfers = new Service.Media.MediaIndex(failedAudioBooks,
                failedPodcasts,
                failedTracks,
                failedPlaylists);
        }

        /// <summary>
        /// Writes one device path per line for each track, in playlist order, using the environment
        /// newline, so two tracks give two lines that each end in a newline. UTF8.GetBytes adds no
        /// byte-order mark.
        /// </summary>
        private byte[] StreamPlaylist(Service.Media.Playlist playlist)
        {
            var playlistStringBuilder = new StringBuilder();

            foreach (var track in playlist.Tracks)
            {
                playlistStringBuilder.AppendLine(track.GetDevicePath(_xmlDevice));
            }

            return Encoding.UTF8.GetBytes(playlistStringBuilder.ToString());
        }

        /// <summary>
        /// Compares live free media space with the item's size strictly: with 1,000 bytes free, a
        /// 1,000-byte item is refused and a 999-byte item accepted. Free space is queried again for
        /// every item.
        /// </summary>
        private bool HasEnoughStorageSpace(Service.Media.BaseMedia mediaItem)
        {
            return m_io.FreeMediaSpace(Device.MountPoint) > mediaItem.FileSize;
        }
    }
}

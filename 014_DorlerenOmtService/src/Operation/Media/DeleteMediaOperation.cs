/*
 * Deletes a chosen set of audiobooks, podcasts, tracks and playlists from a music-capable device,
 * then prunes folders left empty. RunAsync checks the device and records the configured media
 * folders through PrepareDeviceContentPaths. DeleteMedia then walks the four lists in that order,
 * deletes each item through the device manager and collects the failures into a new MediaIndex.
 * The paths of deleted items go to RemoveEmptyFolders, which gets their ancestor folders from
 * BuildFolderList and uses IsContentFolderOrParent to spare the media folders. m_responseState is
 * shared across these steps: it starts as Successful, can become Cancelled inside the loops, and
 * RunAsync turns it into GenericFailure when anything failed without cancellation.
 */
using DeviceManagement.Mtp.Music;
using DeviceXmlUtil;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Dorleren.Omt.Service.Operation.Media
{
    /// <summary>
    /// Operation for deleting media from a device. This operation can be used to delete audiobooks, podcasts, tracks and playlists or a combination of all at once.
    /// </summary>
    public class DeleteMediaOperation : OperationBase<MediaOperationResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDetailedDevice m_device;
        private readonly MediaIndex m_mediaIndex;
        private readonly IDeviceIO m_io;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        /// <summary>
        /// Built from the device's XML id, as DeleteMediaOperation_ followed by that id, and used
        /// as the status log key.
        /// </summary>
        private readonly string m_logKey;
        private readonly XmlDevice _xmlDevice;
        /// <summary>
        /// Reset to Successful at the start of each run, then possibly set to Cancelled by
        /// DeleteMedia or to GenericFailure by RunAsync.
        /// </summary>
        private TransferResponseState m_responseState;
        /// <summary>
        /// Configured folder paths of the four media types, filled before any delete and read by
        /// IsContentFolderOrParent so that those folders and their parents are never removed.
        /// </summary>
        private readonly HashSet<string> m_deviceContentPaths;

        /// <summary>
        /// Creates a new DeleteMediaOperation.
        /// </summary>
        /// <param name="request">the request for this operation.</param>
        /// <param name="io">the io manager.</param>
        /// <param name="deviceService">the device services managed.</param>
        public DeleteMediaOperation(MediaOperationRequest request, IDeviceIO io, IDeviceService deviceService)
            : base(request, deviceService, OperationType.MediaDelete)
        {
            // request.Device and its XmlDevice are read just below, so a null request has to stop
            // here.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            m_io = io ?? throw new ArgumentNullException(nameof(io));
            m_device = request.Device;
            m_mediaIndex = request.Media;
            m_progress = request.Progress;
            _xmlDevice = request.Device.XmlDevice;
            m_deviceContentPaths = new HashSet<string>();
            m_logKey = $"DeleteMediaOperation_{_xmlDevice.Id}";
            // RunAsync goes straight to the Copying phase, so the status starts with
            // PreparationComplete already true.
            m_status = new OperationStatus(Token, OperationType.MediaTransfer, "Delete Media Operation", m_logKey)
            {
                PreparationComplete = true
            };
        }

        /// <summary>
        /// Starts the device delete media operation.
        /// </summary>
        /// <param name="cancelToken">a cancellation token to optionally cancel the device media delete/</param>
        protected override async Task<MediaOperationResponse> RunAsync(CancellationToken cancelToken)
        {
            await WhenAcquiredAsync();

            if ((await GetDeviceAsync(cancelToken)) == null)
            {
                throw new IOException("Device is not connected");
            }

            if (!_xmlDevice.SupportsMusic())
            {
                throw new IOException("Device is not music capable");
            }

            // The whole delete reports its progress under the Copying phase, and SetPhase first
            // clears any earlier phases.
            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);
            m_responseState = TransferResponseState.Successful;
            // Must run before DeleteMedia, because RemoveEmptyFolders at the end of DeleteMedia
            // reads the collected paths.
            PrepareDeviceContentPaths();

            var failedContent = await DeleteMedia(cancelToken);

            // Example: if one of ten tracks throws while deleting, failedContent holds that track
            // and the state becomes GenericFailure. After cancellation the remaining items are
            // also listed as failed, but the state stays Cancelled.
            if (!failedContent.IsEmpty && m_responseState != TransferResponseState.Cancelled)
            {
                m_responseState = TransferResponseState.GenericFailure;
            }

            return new MediaOperationResponse(Token, null, failedContent, m_responseState);
        }

        private void PrepareDeviceContentPaths()
        {
            // Only the output locations of the four media types count. A missing data type gives
            // null through the ?. chain, and blank paths are dropped below. The HashSet keeps one
            // entry when two types share a folder.
            string audioBookPath = _xmlDevice.GetDataType("MEDIA_AUDIOBOOK", TransferDirection.OutputFromUnit)?.Location.Path;
            string podcastPath = _xmlDevice.GetDataType("MEDIA_PODCAST", TransferDirection.OutputFromUnit)?.Location.Path;
            string trackPath = _xmlDevice.GetDataType("MEDIA_TRACK", TransferDirection.OutputFromUnit)?.Location.Path;
            string playlistPath = _xmlDevice.GetDataType("MEDIA_PLAYLIST", TransferDirection.OutputFromUnit)?.Location.Path;

            if (!string.IsNullOrWhiteSpace(audioBookPath))
            {
                m_deviceContentPaths.Add(audioBookPath);
            }
            if (!string.IsNullOrWhiteSpace(podcastPath))
            {
                m_deviceContentPaths.Add(podcastPath);
            }
            if (!string.IsNullOrWhiteSpace(trackPath))
            {
                m_deviceContentPaths.Add(trackPath);
            }
            if (!string.IsNullOrWhiteSpace(playlistPath))
            {
                m_deviceContentPaths.Add(playlistPath);
            }
        }

        /// <summary>
        /// Returns the items that were not deleted, as a MediaIndex built from the four failure
        /// lists. An empty index means every requested item was removed.
        /// </summary>
        private async Task<MediaIndex> DeleteMedia(CancellationToken cancelToken)
        {
            var failedAudioBooks = new List<AudioBook>();
            var failedPodcasts = new List<Podcast>();
            var failedTracks = new List<Track>();
            var failedPlaylists = new List<Playlist>();
            // Progress is measured in bytes against the index's CollectiveContentSize. Each update
            // sets the Copying phase progress on m_status and pushes it to m_progress.
            var progressDelegate = new ProgressDelegate((progress) => m_status.UpdatePhaseProgress(Phase.Copying, progress).ReportTo(m_progress));
            var progressTransporter = new ProgressTransporter(progressDelegate, m_mediaIndex.CollectiveContentSize);
            // Holds the paths of successfully deleted items only, and these alone drive the
            // empty-folder cleanup.
            var deletedFiles = new HashSet<string>();
            var deviceManager = DeviceManagementInterop.GetMusicDeviceManager(m_device.MountPoint);

            foreach (var book in m_mediaIndex.AudioBooks)
            {
                // Once the token is cancelled, every remaining item in this list and the later
                // lists is recorded as failed without a delete attempt. Because the try block is
                // skipped, its size is not added to progress either.
                if (cancelToken.IsCancellationRequested)
                {
                    m_responseState = TransferResponseState.Cancelled;
                    failedAudioBooks.Add(book);
                    continue;
                }

                // An exception from the device manager marks only this item as failed, and the
                // loop goes on with the next one.
                try
                {
                    await deviceManager.DeleteMediaItemAsync(book);
                    deletedFiles.Add(book.Path);
                }
                catch
                {
                    failedAudioBooks.Add(book);
                }
                finally
                {
                    // Runs for failed and successful deletes alike, so progress advances by the
                    // size of each attempted item.
                    progressTransporter.IncreaseCumulative(book.FileSize);
                }
            }

            // Same pattern as the audiobook loop: cancellation, per-item failure and progress work
            // the same way here and in the two loops below.
            foreach (var podcast in m_mediaIndex.Podcasts)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    m_responseState = TransferResponseState.Cancelled;
                    failedPodcasts.Add(podcast);
                    continue;
                }

                try
                {
                    await deviceManager.DeleteMediaItemAsync(podcast);
                    deletedFiles.Add(podcast.Path);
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

            foreach (var track in m_mediaIndex.Tracks)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    m_responseState = TransferResponseState.Cancelled;
                    failedTracks.Add(track);
                    continue;
                }

                try
                {
                    await deviceManager.DeleteMediaItemAsync(track);
                    deletedFiles.Add(track.Path);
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

            foreach (var playlist in m_mediaIndex.Playlists)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    m_responseState = TransferResponseState.Cancelled;
                    failedPlaylists.Add(playlist);
                    continue;
                }

                try
                {
                    await deviceManager.DeleteMediaItemAsync(playlist);
                    deletedFiles.Add(playlist.Path);
                }
                catch
                {
                    failedPlaylists.Add(playlist);
                }
                finally
                {
                    progressTransporter.IncreaseCumulative(playlist.FileSize);
                }
            }

            // Runs after all four lists, even after cancellation, but RemoveEmptyFolders stops
            // once it sees the cancelled token.
            await RemoveEmptyFolders(deletedFiles, cancelToken);
            return new MediaIndex(failedAudioBooks, failedPodcasts, failedTracks, failedPlaylists);
        }

        private async Task RemoveEmptyFolders(HashSet<string> deletedFiles, CancellationToken cancelToken)
        {
            // Every ancestor of every deleted file is checked, except the configured media folders
            // and their parents, and Distinct avoids visiting the same folder twice.
            foreach (string folderPath in deletedFiles.SelectMany(BuildFolderList).Distinct())
            {
                if (cancelToken.IsCancellationRequested)
                {
                    break;
                }

                // Example: with a configured track folder Music/Tracks, both Music/Tracks and
                // Music are kept, while an empty Music/Tracks/Artist can be removed.
                if (IsContentFolderOrParent(folderPath))
                {
                    continue;
                }

                try
                {
                    // A folder is removed only if it has neither files nor subfolders at the
                    // moment it is checked. Any error while listing or deleting is swallowed, and
                    // the loop moves to the next folder.
                    var filePaths = await m_io.EnumerateFilesAsync(StorageLocation.Internal, m_device.MountPoint, folderPath, false);
                    if (!filePaths.Any() && !m_io.EnumerateDirectoriesAtStorageLocation(StorageLocation.Internal, m_device.MountPoint, folderPath, false).Any())
                    {
                        m_io.DeleteDirectoryAtStorageLocation(StorageLocation.Internal, m_device.MountPoint, folderPath);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Both sides have backslashes turned into slashes and outer slashes trimmed, and the
        /// comparison ignores case. The result is true when the folder equals a content path, is
        /// the root (empty after trimming), or is an ancestor of a content path. The slash appended
        /// to folder stops Music from matching Musical/Tracks. With no configured paths, Any
        /// returns false for every folder, the root included.
        /// </summary>
        private bool IsContentFolderOrParent(string folderPath)
        {
            string folder = folderPath.Replace('\\', '/').Trim('/');
            return m_deviceContentPaths.Any(p =>
            {
                string content = p.Replace('\\', '/').Trim('/');
                return string.Equals(content, folder, StringComparison.OrdinalIgnoreCase)
                    || folder.Length == 0
                    || content.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>
        /// Yields each ancestor directory of path, nearest first, until Path.GetDirectoryName
        /// returns null or an empty string; the file itself is never yielded. Example: A/B/c.mp3
        /// yields A/B and then A, though Path may rewrite the separators. Blank input yields
        /// nothing.
        /// </summary>
        public static IEnumerable<string> BuildFolderList(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                yield break;
            }

            path = Path.GetDirectoryName(path);
            while (!string.IsNullOrEmpty(path))
            {
                yield return path;
                path = Path.GetDirectoryName(path);
            }
        }
    }
}

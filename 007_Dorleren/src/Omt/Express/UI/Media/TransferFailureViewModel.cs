using System;
using System.Collections.Generic;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Media;
using Dorleren.Omt.Service.Operation.Media;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// ViewModel used when the a user's music transfer has failed
    /// </summary>
    public class TransferFailureViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Gets the title text
        /// </summary>
        public string TitleText { get; }
        
        /// <summary>
        /// Gets the body text
        /// </summary>
        public string BodyText { get; }

        /// <summary>
        /// Gets the media that failed to transfer
        /// </summary>
        public List<string> FailedMedia { get; } 

        /// <summary>
        /// Gets the OK command
        /// </summary>
        public RelayCommand OkCommand { get; }

        /// <summary>
        /// Creates a new instance of TransferFailureViewModel
        /// </summary>
        /// <param name="device">The target device the music content was trying to be transferred to</param>
        /// <param name="transferFailure">The reason the transfer failed</param>
        /// <param name="failedMediaTransfers">The list of media that failed</param>
        public TransferFailureViewModel(IClientDevice device, TransferResponseState transferFailure, MediaIndex failedMediaTransfers)
        {
            // Device is needed for the account-storage message, which formats its friendly name
            // into the body.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // A dialog listing no failures would be meaningless, so an empty index is rejected as
            // well as null.
            if (failedMediaTransfers == null || failedMediaTransfers.IsEmpty)
            {
                throw new ArgumentException("At least one failed transfer must be supplied.");
            }

            // Only the storage-full state sets text; any other state leaves TitleText and
            // BodyText null and the view shows blank headings.
            switch (transferFailure)
            {
                case TransferResponseState.StorageLimitFailure:
                    TitleText = Resources.ErrorSendingFiles;
                    BodyText = Resources.FilesCouldNotBeSentToDevice;
                    break;
            }

            FailedMedia = new List<string>();

            // Tracks, audiobooks and podcasts are merged into one list so they share the same
            // display format; order is tracks, then audiobooks, then podcasts.
            var tracks = new List<Track>();
            tracks.AddRange(failedMediaTransfers.Tracks);
            tracks.AddRange(failedMediaTransfers.AudioBooks);
            tracks.AddRange(failedMediaTransfers.Podcasts);

            foreach (Track track in tracks)
            {
                // Null artist or album appear as empty segments, e.g. " -  - Song - song.mp3".
                FailedMedia.Add($"{track.Artist} - {track.Album} - {track.Name} - {track.FileName}");
            }

            // Playlists have no artist or album, so only the file name is listed, after all
            // tracks.
            foreach (Playlist playlist in failedMediaTransfers.Playlists)
            {
                FailedMedia.Add(playlist.FileName);
            }

            OkCommand = new RelayCommand(CloseDialog);
        }
    }
}

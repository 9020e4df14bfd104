using System;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Progress;

namespace Dorleren.Omt.Express.UI.Store
{
    /// <summary>
    /// Represents an item inside a store.
    /// </summary>
    public interface IStoreItemViewModel
    {
        /// <summary>
        /// The url where the image is hosted.
        /// </summary>
        Uri ImageUrl { get; }

        /// <summary>
        /// The title of the item.
        /// </summary>
        String Title { get; }

        /// <summary>
        /// The subtitle of the item.
        /// </summary>
        String SubTitle { get; }

        /// <summary>
        /// The description of the item.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// The short description of the item.
        /// </summary>
        String ShortDescription { get; }

        /// <summary>
        /// The url to load the badge for the short description.
        /// </summary>
        Uri ShortDescriptionBadge { get; }

        /// <summary>
        /// The size of the media in bytes.
        /// </summary>
        Int64? Size { get; }

        /// <summary>
        /// The url where the audio is hosted.
        /// </summary>
        Uri AudioPreviewUrl { get; }

        /// <summary>
        /// Occurs when the audio is supposed to be played.
        /// </summary>
        event EventHandler PlayAudio;

        /// <summary>
        /// The command to play the audio.
        /// </summary>
        RelayCommand PlayAudioPreview { get; }

        /// <summary>
        /// Gets a value indicating whether or not the item is installed.
        /// </summary>
        Boolean IsInstalled { get; }

        /// <summary>
        /// Gets a value indicating whether or not the item is being processed.
        /// </summary>
        Boolean IsProcessing { get; }

        /// <summary>
        /// Gets a value indicating whether or not success is being shown.
        /// </summary>
        Boolean IsSuccessShowing { get; }

        /// <summary>
        /// Gets a value indicating whether or not the failed state is showing.
        /// </summary>
        Boolean IsFailedShowing { get; }

        /// <summary>
        /// Gets the progress used to represent the progress the download and install operation as a whole.
        /// </summary>
        IProgressAggregator Progress { get; }
    }
}

using System;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// Represents a map update for the computer
    /// </summary>
    public interface IComputerMapUpdate : IMapUpdate
    {
        /// <summary>
        /// Gets a value indicating whether this  can auto start
        /// </summary>
        /// <value>The can auto start.</value>
        bool CanAutoStartDownload { get; }

        /// <summary>
        /// Gets the release notes.
        /// </summary>
        /// <value>
        /// The release notes.
        /// </value>
        string ReleaseNotes { get; }

        /// <summary>
        /// Gets the manifest.
        /// </summary>
        /// <value>
        /// The manifest.
        /// </value>
        Uri Manifest { get; }

        /// <summary>
        /// Gets the name of the bundle. This is the exact name
        /// of the bundle for computer salesfiles
        /// </summary>
        string BundleName { get; }

        /// <summary>
        /// DownloadHosts gives the download locations for the computer map update as a whole.
        /// IMapContent has its own DownloadHosts for each piece of content.
        /// </summary>
        IDownloadHosts DownloadHosts { get; }
    }
}

using System;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// A map product that will provide all its content
    /// from a download. Updates via content migration
    /// can be included with app products too.
    /// </summary>
    public interface IPreloadedMapUpdate : IUpdate, ILicensed
    {
        /// <summary>
        /// Gets a value indicating whether this object is reinstall.
        /// </summary>
        bool IsReinstall { get; }

        /// <summary>
        /// Gets the part number.
        /// </summary>
        string PartNumber { get; }

        /// <summary>
        /// Gets the product key.
        /// </summary>
        string ProductKey { get; }

        /// <summary>
        /// Gets the type of the update.
        /// </summary>
        MapUpdateType UpdateType { get; }

        /// <summary>
        /// Gets the major version of this map.
        /// </summary>
        int MajorVersion { get; }

        /// <summary>
        /// Gets the minor version of this map.
        /// </summary>
        int MinorVersion { get; }

        /// <summary>
        /// Gets the name of the product group.
        /// </summary>
        string ProductGroup { get; }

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
        /// Gets the expiration date of the map.
        /// </summary>
        ///
        /// <value>
        /// The expiration date.
        /// </value>
        DateTime? ExpirationDate { get; }

        /// <summary>
        /// Creates a reinstall update package instead of an update.
        /// </summary>
        /// <returns>A reinstall map update package</returns>
        IPreloadedMapUpdate AsReinstall();
    }
}

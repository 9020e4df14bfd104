using System.Collections.Generic;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// A map product for a device.
    /// </summary>
    public interface IDeviceMapUpdate : IMapUpdate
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
        /// Gets this device map updates contents.
        /// </summary>
        ///
        /// <returns>
        /// A Generator of map contents.
        /// </returns>
        System.Collections.Generic.IReadOnlyList<IMapContent> Content { get; }

        /// <summary>
        /// Gets this device map updates all map content which includes everything that should be installed.
        /// </summary>
        ///
        /// <returns>
        /// A Generator of map contents.
        /// </returns>
        System.Collections.Generic.IReadOnlyList<IMapContent> AllContent { get; }

        /// <summary>
        /// Files that should be removed.  May not necessarily include everything getting replaced.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<string> FilesToRemove { get; }

        /// <summary>
        /// Map map parts to remove.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<string> PartNumbersToRemove { get; }

        /// <summary>
        /// Secret knowledge about how we should approximate the cost of applying this update.
        /// </summary>
        long EstimatedSizeOfExistingContent { get; }
    }
}

/*
 * Install plan split between internal storage and SD. It lists the content to add and the files to
 * remove on each, plus the map volume and map path.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    using System.Collections.Generic;
    using Dorleren.Omt.Device.DataTypes;
    using Download;
    using Update.Map;

    public interface IInstallInstructions
    {
        IReadOnlyList<IAdditionalContent> InternalContent { get; }
        IReadOnlyList<IAdditionalContent> SdContent { get; }

        IReadOnlyList<string> InternalFilesToRemove { get; }
        IReadOnlyList<string> SdFilesToRemove { get; }

        StorageLocation MapVolume { get; }

        string MapPath { get; }

        /// <summary>
        /// Turns downloaded files into installable items for the additional content.
        /// </summary>
        IReadOnlyList<InstallableItem> GetAdditionInstallables(IEnumerable<IDownloadFile> files);
    }
}

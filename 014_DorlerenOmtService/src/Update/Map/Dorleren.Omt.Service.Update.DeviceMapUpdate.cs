/*
 * Extends IMapUpdate with two content lists, lists of files and part numbers to remove, and an
 * estimated size of existing content.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Update.Map
{
    public interface IDeviceMapUpdate : IMapUpdate
    {
        bool CanAutoStartDownload { get; }

        string ReleaseNotes { get; }

        IReadOnlyList<IMapContent> Content { get; }

        IReadOnlyList<IMapContent> AllContent { get; }

        IReadOnlyList<string> FilesToRemove { get; }

        IReadOnlyList<string> PartNumbersToRemove { get; }

        long EstimatedSizeOfExistingContent { get; }
    }
}

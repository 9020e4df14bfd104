/*
 * Describes one map content item with its own update key, part numbers, flags, preview image and
 * download source. Items form a tree through SubRegionChildren and SubRegionDescendants, which
 * hold further IMapContent. AdditionalContent lists extra downloads attached to the item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    public interface IMapContent
    {
        IUpdateKey UpdateKey { get; }

        string PartNumber { get; }

        string PartNumberToReplace { get; }

        string ParentRegionPartNumber { get; }

        string DisplayName { get; }

        string ContentType { get; }

        bool IsPackage { get; }

        bool IsRecommended { get; }

        bool IsReinstallOnly { get; }

        bool IsSubRegion { get; }

        string Locale { get; }

        System.Uri PreviewImage { get; }

        long ImageSize { get; }

        IDownloadable Downloadable { get; }

        IDownloadHosts DownloadHosts { get; }

        IReadOnlyList<IAdditionalContent> AdditionalContent { get; }

        IReadOnlyList<IMapContent> SubRegionChildren { get; }

        IReadOnlyList<IMapContent> SubRegionDescendants { get; }
    }
}

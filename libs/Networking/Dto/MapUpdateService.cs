/*
 * Shapes for map update answers. A response lists updates, and each update pairs what it is, in
 * MapUpdateInfo, with what to download, in a DownloadedDetailsResponse. That download detail lists
 * contents with their URLs, the download hosts and the content to remove. Contents nest, because a
 * DeliverableContent can hold further contents and the content it replaces.
 */
using System.Collections.Generic;
using Networking.Omt.Dto.Common;

namespace Networking.Omt.Dto.MapUpdateService
{
    /// <summary>
    /// Unknown is 0, so an update type left unset reads as Unknown.
    /// </summary>
    public enum MapUpdateType
    {
        Unknown,
        Lifetime,
        Onetime,
        Purchasable,
        Purchased,
        NuGuarantee,
        NuMapsGuarantee
    }

    /// <summary>
    /// The map update that an activation is asked for.
    /// </summary>
    public class MapUpdateInfo
    {
        public string PartNumber { get; set; }
        public string DisplayName { get; set; }
        public string ProductGroup { get; set; }
        public string ProductKey { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public MapUpdateType UpdateType { get; set; }
        public bool IsReinstall { get; set; }
        public bool CanAutoStartDownload { get; set; }
        public string EulaUrl { get; set; }
        public string ReleaseNotes { get; set; }
    }

    /// <summary>
    /// A record, so a 'with' expression copies it shallowly and the copy shares the same Urls and
    /// nested content lists; equality also compares those lists by reference, not by their items.
    /// </summary>
    public record DeliverableContent
    {
        public string PartNumber { get; set; }
        public string DisplayName { get; set; }
        public string ContentType { get; set; }
        public string Locale { get; set; }
        public bool IsPackage { get; set; }
        public bool IsRecommended { get; set; }
        public bool IsReinstallOnly { get; set; }
        /// <summary>
        /// The replaced part can appear here as a part number and in ContentToReplace as a full
        /// record, and either may be null.
        /// </summary>
        public string PartNumberToReplace { get; set; }
        public long SizeInBytes { get; set; }
        public List<UrlDto> Urls { get; set; }
        public DeliverableContent ContentToReplace { get; set; }
        public List<DeliverableContent> AdditionalContent { get; set; }
        public List<DeliverableContent> ExtraContents { get; set; }
        public List<DeliverableContent> SmallerContentOptions { get; set; }
    }

    public class PurchasableProduct
    {
        public string PartNumber { get; set; }
        public List<string> ProductGroups { get; set; }
    }

    public class ContentToRemove
    {
        public string Identifier { get; set; }
        /// <summary>
        /// Tells how Identifier is to be read: as a file name when true.
        /// </summary>
        public bool IsFileName { get; set; }
        public long SizeInBytes { get; set; }
    }

    public class DownloadedDetailsResponse
    {
        public List<DeliverableContent> AvailableContents { get; set; }
        public string ComputerInstallUrl { get; set; }
        public DownloadHosts DownloadHosts { get; set; }
        public List<ContentToRemove> FilesToRemove { get; set; }
    }

    /// <summary>
    /// The map updates that a device description has, each with the details of its download, and
    /// the map products that the device could buy.
    /// </summary>
    public class MapUpdatesResponse
    {
        public List<MapUpdateDetails> Updates { get; set; }
        public List<PurchasableProduct> PurchasableProducts { get; set; }
    }

    /// <summary>
    /// Joins one update's description to its download details; either reference may be null.
    /// </summary>
    public class MapUpdateDetails
    {
        public MapUpdateInfo MapUpdateInfo { get; set; }
        public DownloadedDetailsResponse DownloadDetails { get; set; }
    }
}

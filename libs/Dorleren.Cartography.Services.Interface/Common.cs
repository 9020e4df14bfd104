/*
 * Declares the protobuf-net contracts shared by the service calls: client and unit descriptions,
 * files and hosts, DLC and safety camera downloads, map update content with its URLs, software
 * update options, and shop products. Types in one namespace refer to those in others, and
 * DeliverableContent and DlcDownload each nest their own type. ProductDetails declares
 * SafetyCameraProductDetails as a subtype, so either can be read back through the base type. Each
 * ProtoMember number is a wire tag and must stay fixed once data has been exchanged.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common
{
    [ProtoContract]
    public enum UrlTypeEnum
    {
        /// <summary>
        /// Deliverable is zero, so a URL whose type was never set reads as Deliverable.
        /// </summary>
        Deliverable = 0,
        Manifest = 1,
        PreviewImage = 2
    }

    [ProtoContract]
    public class Client
    {
        [ProtoMember(1)] public string ClientType { get; set; }
        [ProtoMember(2)] public string LocaleCode { get; set; }
        [ProtoMember(3)] public string OperatingSystemType { get; set; }
        [ProtoMember(4)] public string OperatingSystemVersion { get; set; }
    }

    [ProtoContract]
    public class BasicUnitInfo
    {
        [ProtoMember(1)] public long UnitId { get; set; }
        [ProtoMember(2)] public string SerialNumber { get; set; }
        [ProtoMember(3)] public long FirstFix { get; set; }
    }

    [ProtoContract]
    public class FullUnitInfo
    {
        [ProtoMember(1)] public long UnitId { get; set; }
        [ProtoMember(2)] public long FirstFix { get; set; }
        [ProtoMember(3)] public string SoftwarePartNumber { get; set; }
        [ProtoMember(4)] public string SoftwareVersion { get; set; }
        /// <summary>
        /// These lists have no initializers; an empty list writes nothing and reads back as null,
        /// so readers have to allow for null.
        /// </summary>
        [ProtoMember(5)] public List<string> CurrentPartNumbers { get; set; }
        [ProtoMember(6)] public List<string> SupportedContentTypes { get; set; }
        [ProtoMember(7)] public List<UpdateFile> UpdateFiles { get; set; }
        [ProtoMember(8)] public List<DataType> DataTypes { get; set; }
    }

    [ProtoContract]
    public class UpdateFile
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string FileName { get; set; }
        [ProtoMember(3)] public string Path { get; set; }
        [ProtoMember(4)] public int MajorVersion { get; set; }
        [ProtoMember(5)] public int MinorVersion { get; set; }
    }

    [ProtoContract]
    public class DataType
    {
        [ProtoMember(1)] public string Name { get; set; }
        [ProtoMember(2)] public List<Location> Locations { get; set; }
    }

    [ProtoContract]
    public class Location
    {
        [ProtoMember(1)] public string Path { get; set; }
        [ProtoMember(2)] public string BaseName { get; set; }
        [ProtoMember(3)] public string Extension { get; set; }
    }

    [ProtoContract]
    public class DownloadHosts
    {
        [ProtoMember(1)] public string ForegroundPrimaryHost { get; set; }
        [ProtoMember(2)] public string BackgroundPrimaryHost { get; set; }
        /// <summary>
        /// A repeated field: an empty list and a null one look the same once read back.
        /// </summary>
        [ProtoMember(3)] public List<string> FailoverHosts { get; set; }
    }

    [ProtoContract]
    public class FileUnlockInfo
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string Unlock { get; set; }
        /// <summary>
        /// Written as a length-prefixed bytes field; the content is passed through unchanged and
        /// not interpreted here.
        /// </summary>
        [ProtoMember(3)] public byte[] Gma { get; set; }
    }
}

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Unit
{
    [ProtoContract]
    public class FileToRemove
    {
        [ProtoMember(1)] public string FileName { get; set; }
        [ProtoMember(2)] public string Identifier { get; set; }
        [ProtoMember(3)] public bool IsFileName { get; set; }
        [ProtoMember(4)] public long SizeInBytes { get; set; }
    }

    [ProtoContract]
    public class MapCareSubscription
    {
        /// <summary>
        /// Nullable, so an unset expiry stays null instead of reading back as DateTime.MinValue.
        /// </summary>
        [ProtoMember(1)] public System.DateTime? ExpiresOn { get; set; }
    }
}

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc
{
    [ProtoContract]
    public class DlcDownload
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string DownloadUrl { get; set; }
        /// <summary>
        /// Nullable, so an unknown size stays distinct from a size of 0.
        /// </summary>
        [ProtoMember(3)] public long? SizeInBytes { get; set; }
        [ProtoMember(4)] public string MD5 { get; set; }
        [ProtoMember(5)] public List<string> ContentTypes { get; set; }
        [ProtoMember(6)] public string DestinationFileName { get; set; }
        /// <summary>
        /// The initializer keeps the list non-null on a new object, and protobuf-net adds the items
        /// it reads to that list. Each entry is itself a DlcDownload and can carry further
        /// downloads.
        /// </summary>
        [ProtoMember(7)] public List<DlcDownload> AdditionalDownloads { get; set; } = new List<DlcDownload>();
    }

    [ProtoContract]
    public class DlcDownloadDetails
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public List<string> EulaUrls { get; set; }
        [ProtoMember(3)] public List<DlcDownload> DlcDownloads { get; set; }
    }

    [ProtoContract]
    public class SafetyCameraRegionUpdateDetails
    {
        [ProtoMember(1)] public string ContentPartNumber { get; set; }
        [ProtoMember(2)] public int RegionId { get; set; }
        [ProtoMember(3)] public List<string> DeviceNodes { get; set; }
        [ProtoMember(4)] public bool IsReinstall { get; set; }
        [ProtoMember(5)] public string TokenizedDownloadUrl { get; set; }
        [ProtoMember(6)] public long? SizeInBytes { get; set; }
    }

    [ProtoContract]
    public class SafetyCameraUpdateDetails
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string Name { get; set; }
        [ProtoMember(3)] public string EulaUrl { get; set; }
        [ProtoMember(4)] public List<SafetyCameraRegionUpdateDetails> RegionsUpdateDetails { get; set; }
    }

    [ProtoContract]
    public class SafetyCameraProductDetails : Shop.ProductDetails
    {
        [ProtoMember(1)] public string ProductId { get; set; }
        [ProtoMember(2)] public int DurationInDays { get; set; }
        [ProtoMember(3)] public bool IsTrial { get; set; }
        [ProtoMember(4)] public string SubscriptionDescription { get; set; }
    }
}

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate
{
    using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
    using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Unit;

    [ProtoContract]
    public enum MapUpdateType
    {
        /// <summary>
        /// None is zero, so an unset update type reads as None.
        /// </summary>
        None = 0,
        FullUpdate = 1,
        MorphUpdate = 2,
        PatchUpdate = 3,
        SkipperUpdate = 4,
        Lifetime = 5,
        Onetime = 6,
        Purchasable = 7,
        Nugmg = 8
    }

    [ProtoContract]
    public class UrlDto
    {
        [ProtoMember(1)] public string Url { get; set; }
        [ProtoMember(2)] public UrlTypeEnum Type { get; set; }
        [ProtoMember(3)] public bool IsRelative { get; set; }
        [ProtoMember(4)] public string Md5 { get; set; }
        /// <summary>
        /// Nullable, so a missing size stays distinct from 0.
        /// </summary>
        [ProtoMember(5)] public long? Size { get; set; }
    }

    [ProtoContract]
    public class MapUpdateInfo
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string DisplayName { get; set; }
        [ProtoMember(3)] public string ProductGroup { get; set; }
        [ProtoMember(4)] public string ProductKey { get; set; }
        [ProtoMember(5)] public int MajorVersion { get; set; }
        [ProtoMember(6)] public int MinorVersion { get; set; }
        [ProtoMember(7)] public MapUpdateType UpdateType { get; set; }
        [ProtoMember(8)] public bool IsReinstall { get; set; }
        [ProtoMember(9)] public bool CanAutoStartDownload { get; set; }
        [ProtoMember(10)] public string EulaUrl { get; set; }
        [ProtoMember(11)] public string ReleaseNotes { get; set; }
    }

    [ProtoContract]
    public class PurchasableProduct
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public List<string> ProductGroups { get; set; }
    }

    [ProtoContract]
    public class DeliverableContent
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string DisplayName { get; set; }
        [ProtoMember(3)] public string ContentType { get; set; }
        [ProtoMember(4)] public string Locale { get; set; }
        [ProtoMember(5)] public bool IsPackage { get; set; }
        [ProtoMember(6)] public bool IsRecommended { get; set; }
        [ProtoMember(7)] public bool IsReinstallOnly { get; set; }
        [ProtoMember(8)] public string PartNumberToReplace { get; set; }
        [ProtoMember(9)] public List<UrlDto> Urls { get; set; }
        /// <summary>
        /// Refers to its own type, as do the three lists below, so one content entry can hold a
        /// whole tree of related entries.
        /// </summary>
        [ProtoMember(10)] public DeliverableContent ContentToReplace { get; set; }
        [ProtoMember(11)] public List<DeliverableContent> AdditionalContent { get; set; }
        [ProtoMember(12)] public List<DeliverableContent> ExtraContents { get; set; }
        [ProtoMember(13)] public List<DeliverableContent> SmallerContentOptions { get; set; }
        /// <summary>
        /// Not nullable, unlike the sizes in UrlDto and DlcDownload, so an unknown size and a size
        /// of 0 cannot be told apart.
        /// </summary>
        [ProtoMember(14)] public long SizeInBytes { get; set; }
    }

    [ProtoContract]
    public class ActivateMapUpdateResponse
    {
        [ProtoMember(1)] public string PrimaryUnlock { get; set; }
        /// <summary>
        /// Bytes passed through as they are; the same kind of value appears for each file in
        /// FileUnlocks.
        /// </summary>
        [ProtoMember(2)] public byte[] PrimaryGma { get; set; }
        [ProtoMember(3)] public List<FileUnlockInfo> FileUnlocks { get; set; }
    }

    [ProtoContract]
    public class DownloadDetailsResponse
    {
        [ProtoMember(1)] public List<DeliverableContent> AvailableContents { get; set; }
        [ProtoMember(2)] public string ComputerInstallUrl { get; set; }
        [ProtoMember(3)] public DownloadHosts DownloadHosts { get; set; }
        [ProtoMember(4)] public List<FileToRemove> FilesToRemove { get; set; }
    }
}

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.SoftwareUpdate
{
    using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;

    [ProtoContract]
    public enum ChangeSeverity
    {
        /// <summary>
        /// Unspecified is zero, so an unset severity reads as Unspecified.
        /// </summary>
        Unspecified = 0,
        Optional = 1,
        Recommended = 2,
        Important = 3
    }

    [ProtoContract]
    public class SoftwareUpdateOption
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string SoftwareVersion { get; set; }
        [ProtoMember(3)] public string DisplayName { get; set; }
        [ProtoMember(4)] public string DataType { get; set; }
        [ProtoMember(5)] public string Locale { get; set; }
        [ProtoMember(6)] public string FilePathOnUnit { get; set; }
        [ProtoMember(7)] public string InstallationOrder { get; set; }
        [ProtoMember(8)] public bool IsPrimaryFirmware { get; set; }
        [ProtoMember(9)] public bool IsRecommended { get; set; }
        [ProtoMember(10)] public bool IsReinstall { get; set; }
        [ProtoMember(11)] public bool IsRestartRequired { get; set; }
        [ProtoMember(12)] public ChangeSeverity ChangeSeverity { get; set; }
        [ProtoMember(13)] public List<string> Changes { get; set; }
        [ProtoMember(14)] public string EulaUrl { get; set; }
        /// <summary>
        /// Uses the UrlDto from the MapUpdate namespace brought in by the using directive above.
        /// </summary>
        [ProtoMember(15)] public UrlDto Url { get; set; }
    }
}

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop
{
    [ProtoContract]
    public enum ProductType
    {
        /// <summary>
        /// Implicit values from 0 to 11 in declaration order;
        /// Networking.Omt.Dto.ShopService.ProductType lists the same names in the same order, so
        /// the two enums share each integer value.
        /// </summary>
        Invalid,
        MapUpdate,
        WorldBasemap,
        ChartUpdate,
        BirdsEyeImagery,
        Lifetime,
        Subscription,
        TrafficSubscription,
        FutureTrafficSubscription,
        Safetycam,
        OSM_MOUNT,
        NotActivatable
    }

    [ProtoContract]
    [ProtoInclude(100, typeof(Dlc.SafetyCameraProductDetails))]
    public class ProductDetails
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string Name { get; set; }
        [ProtoMember(3)] public string Description { get; set; }
        [ProtoMember(4)] public string ImageUrl { get; set; }
        /// <summary>
        /// Names the Networking enum explicitly, because inside this namespace a bare ProductType
        /// would mean Shop.ProductType. Both enums have the same integer values, so the bytes on
        /// the wire do not depend on which one is used.
        /// </summary>
        [ProtoMember(5)] public Networking.Omt.Dto.ShopService.ProductType ProductType { get; set; }
    }

    [ProtoContract]
    public class WhiteLabelCheckoutCountry
    {
        [ProtoMember(1)] public string Locale { get; set; }
        [ProtoMember(2)] public string Name { get; set; }
        [ProtoMember(3)] public string StoreUrl { get; set; }
    }
}

namespace Networking.Omt.Dto.ShopService
{
    /// <summary>
    /// The kind of a shop product. It is declared here, beside the shop DTOs that carry it, and
    /// keeps the shop service's namespace, where the Networking clients and the UI read it.
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// Must keep the same member order as Shop.ProductType, since the values are implicit and
        /// data written with one enum is read back with the other.
        /// </summary>
        Invalid,
        MapUpdate,
        WorldBasemap,
        ChartUpdate,
        BirdsEyeImagery,
        Lifetime,
        Subscription,
        TrafficSubscription,
        FutureTrafficSubscription,
        Safetycam,
        OSM_MOUNT,
        NotActivatable
    }
}

/*
 * Shapes for three marine services: chart listings with account status, manifests and unlocks;
 * chart subscriptions with their file download details and unlocks; and device and card
 * registration. Chart and ChartUpdate both implement IChartInfo, so code can read region, group,
 * version and part number from a chart or from its pending update in the same way. Several names
 * repeat across namespaces, such as Chart, and MD5 values appear both as raw bytes and as strings.
 */
using System;
using System.Collections.Generic;

namespace Networking.Omt.Dto.MarineChartService
{
    using Networking.Omt.Dto.UnitService;

    /// <summary>
    /// VESSEL_BASE_ID is 3, and a type left unset reads as DeviceGma, the member with value 0.
    /// </summary>
    public enum ContentType
    {
        DeviceGma,
        Mapset,
        Service,
        VESSEL_BASE_ID
    }

    public enum CustomerAccountStatus
    {
        Ok,
        RegisteredNoDevices,
        Fraud,
        FraudSuspect,
        OverTheRegistrationLimit,
        Suspended
    }

    public class AccountStatus
    {
        public CustomerAccountStatus StatusCode { get; set; }
        /// <summary>
        /// A flag separate from StatusCode; the type does not tie the two together.
        /// </summary>
        public bool CanDownload { get; set; }
    }

    public class GmaContent
    {
        public string Gma { get; set; }
        public string Identifier { get; set; }
        public string Name { get; set; }
        public Uri GraphicUrl { get; set; }
        public ContentType Type { get; set; }
        public MarketSegment Segment { get; set; }
    }

    /// <summary>
    /// What identifies one chart release: its region, group, version and the part number to
    /// download.
    /// </summary>
    public interface IChartInfo
    {
        string SellableChartRegionId { get; }
        string GroupCode { get; }
        int MajorVersion { get; }
        int MinorVersion { get; }
        string DownloadPartNumber { get; }
    }

    /// <summary>
    /// Adds to IChartInfo whether this update is free and until when; FreeUpdateExpirationDate is
    /// null when no date is set.
    /// </summary>
    public class ChartUpdate : IChartInfo
    {
        public string SellableChartRegionId { get; set; }
        public string GroupCode { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public string DownloadPartNumber { get; set; }
        public bool IsFree { get; set; }
        public DateTime? FreeUpdateExpirationDate { get; set; }
    }

    public class Chart : IChartInfo
    {
        public string SellableChartRegionId { get; set; }
        public string GroupCode { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public string DownloadPartNumber { get; set; }
        public string ProductName { get; set; }
        public string ShortDescription { get; set; }
        public bool IsCompatibleToAnyDeviceOnAccount { get; set; }
        /// <summary>
        /// The pending update as a second IChartInfo, so a chart's own version and its update's
        /// version can be compared through the same properties; it may be null.
        /// </summary>
        public ChartUpdate Update { get; set; }
    }

    public class ChartsForCustomerResponse
    {
        public List<Chart> Charts { get; set; }
        public AccountStatus CustomerAccountStatus { get; set; }
        /// <summary>
        /// Nullable, so an answer without a timestamp leaves null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? UtcTimeStamp { get; set; }
    }

    public class RedeemChartResponse
    {
        /// <summary>
        /// Fully qualified because RedemptionStatus lives in the DeviceSoftware namespace, which is
        /// not imported here.
        /// </summary>
        public Networking.Omt.Dto.DeviceSoftware.RedemptionStatus StatusCode { get; set; }
    }

    /// <summary>
    /// Holds hosts as Uri values, unlike the Common DownloadHosts, which holds strings and a List.
    /// </summary>
    public class ManifestDownloadHosts
    {
        public Uri ForegroundPrimaryHost { get; set; }
        public Uri BackgroundPrimaryHost { get; set; }
        public Uri[] FailoverHosts { get; set; }
    }

    /// <summary>
    /// Carries both a direct URL and a manifest URL; SizeInBytes is nullable, so an unknown size
    /// stays null rather than 0.
    /// </summary>
    public class ChartContentDeliverable
    {
        public Uri DownloadUrl { get; set; }
        public Uri DownloadManifestUrl { get; set; }
        public string Md5 { get; set; }
        public long? SizeInBytes { get; set; }
    }

    public class ChartAddition
    {
        public string PartNumber { get; set; }
        public ChartContentDeliverable ContentDeliverable { get; set; }
    }

    public class ChartImage
    {
        public string PartNumber { get; set; }
        public Uri PreviewUrl { get; set; }
        public ChartContentDeliverable ContentDeliverable { get; set; }
        /// <summary>
        /// Each addition has its own part number and deliverable, separate from the image's own.
        /// </summary>
        public List<ChartAddition> Additions { get; set; }
    }

    public class ChartManifestResponse
    {
        public Uri[] EulaUrls { get; set; }
        public bool? DoesAccountSupportNMaps { get; set; }
        public ManifestDownloadHosts DownloadHosts { get; set; }
        public List<ChartImage> Images { get; set; }
    }

    public class DeviceUnlock
    {
        public long UnitId { get; set; }
        public string Unlock { get; set; }
    }

    public class ChartUnlocksResponse
    {
        /// <summary>
        /// Raw bytes here, while GmaContent.Gma and GmaInfo.Gma are strings.
        /// </summary>
        public byte[] Gma { get; set; }
        public List<DeviceUnlock> DeviceUnlocks { get; set; }
    }
}

namespace Networking.Omt.Dto.MarineSubscriptionService
{
    /// <summary>
    /// Shares the simple name Chart with the MarineChartService class, so code that imports both
    /// namespaces must qualify one of them.
    /// </summary>
    public class Chart
    {
        public string ScrId { get; set; }
        public string Name { get; set; }
        public Uri[] Eulas { get; set; }
        public bool CompatibleDeviceRegistered { get; set; }
        public DateTime SubscriptionExpirationDate { get; set; }
    }

    public class ChartSubscription
    {
        public List<Chart> Charts { get; set; }
    }

    public record ManifestFileInfo(long MapId, string FileName, long ProductIdentifier);

    /// <summary>
    /// Md5 is raw bytes, 16 for an MD5 digest, while FileDownloadInfo.Md5 is a string, which as hex
    /// would be 32 characters, so matching the two needs a conversion.
    /// </summary>
    public record ManifestFileDownloadInfo(long FileSize, byte[] Md5, string Url);

    /// <summary>
    /// Keeps the compressed size and the total uncompressed size as separate values.
    /// </summary>
    public record CompressedFileDownloadInfo(long CompressedFileSize, byte[] Md5, string Url, long TotalUncompressedFileSize);

    /// <summary>
    /// ScrId is init-only and outside the positional list, so it is set in an object initializer or
    /// a 'with' expression; record equality compares the two arrays by reference, not by content.
    /// </summary>
    public record ChartSubscriptionDownloadInfo(CompressedFileDownloadInfo[] CompressedFileDownloadInfos, ManifestFileDownloadInfo ManifestFileDownloadInfo)
    {
        public string ScrId { get; init; }
    }

    public class SubscriptionFileDownloadInfo
    {
        public string ScrId { get; set; }
        public FileDownloadInfo[] FileDownloadInfos { get; set; }
    }

    public class ChartFileDownloadResponse
    {
        public SubscriptionFileDownloadInfo[] SubscriptionDownloadInfos { get; set; }
    }

    public class GmaInfo
    {
        public string ScrId { get; set; }
        public string Gma { get; set; }
    }

    public class ChartSubscriptionUnlocksResponse
    {
        public GmaInfo[] GmaInfos { get; set; }
    }

    public class FileDownloadInfo
    {
        public long MapId { get; set; }
        public string FileName { get; set; }
        public string DownloadFilePath { get; set; }
        public long ProductIdentifier { get; set; }
        public string Url { get; set; }
        public string Md5 { get; set; }
        public long FileSize { get; set; }
        public string FileFlags { get; set; }
        public int CreationDay { get; set; }
        public bool Expires { get; set; }
        public bool RemoveFile { get; set; }
    }
}

namespace Networking.Omt.Dto.MarineAccountService
{
    /// <summary>
    /// Unknown (0) and UnKnown (1) are distinct values, so a check for an unknown status must test
    /// both.
    /// </summary>
    public enum RegistrationStatus
    {
        Unknown,
        UnKnown,
        Success,
        Registered,
        AlreadyRegistered,
        AlreadyRegisteredToCustomer,
        RegisteredNeedsNewSetup,
        NotRegistered,
        NotFound,
        DoesNotExistInBackend,
        CartographyNotAssociated,
        BottomReached
    }

    public class DeviceRegistration
    {
        public long UnitId { get; set; }
        public RegistrationStatus StatusCode { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance carries no data.
    /// </summary>
    public class RegisteredDeviceCategory
    {
    }

    public class CardRegistration
    {
        public string Gma { get; set; }
        public RegistrationStatus StatusCode { get; set; }
    }
}

/*
 * Shapes for several services: map section updates and activations, voucher codes, application
 * notices and updates, app rules, and sync upload settings and results. Map sections nest through
 * AdditionalContents, and their deliverable URLs travel with the download hosts of the same
 * GetUpdatesResponse. The requests are positional records and the responses are property bags,
 * with no logic in either.
 */
using System;
using System.Collections.Generic;
using Networking.Omt.Dto.Common;

namespace Networking.Omt.Dto.Gemini
{
    public class GeminiMapSectionIdentifier
    {
        public string MapImagePartNumber { get; set; }
        public string RegionPartNumber { get; set; }
    }

    /// <summary>
    /// One Gma byte array covers every part number in PartNumbers.
    /// </summary>
    public class ContentsUnlock
    {
        public List<string> PartNumbers { get; set; }
        public byte[] Gma { get; set; }
    }

    public class GeminiActivationResponse
    {
        public List<ContentsUnlock> ContentsUnlocks { get; set; }
    }

    public class GeminiContentUrl
    {
        public string Url { get; set; }
        public UrlType Type { get; set; }
        public string Md5 { get; set; }
        /// <summary>
        /// A plain long, unlike UrlDto.Size, so a size that was never sent reads as 0 rather than
        /// null.
        /// </summary>
        public long SizeInBytes { get; set; }
    }

    public class GeminiContentToReplace
    {
        public string PartNumber { get; set; }
        public long SizeInBytes { get; set; }
    }

    /// <summary>
    /// Recursive through AdditionalContents, so reaching every section of an answer means
    /// descending into each section's list, which may be null.
    /// </summary>
    public class GeminiMapSection
    {
        public string PartNumber { get; set; }
        public GeminiMapSectionIdentifier Identifier { get; set; }
        public string ContentType { get; set; }
        public Release Release { get; set; }
        public bool IsReinstall { get; set; }
        public List<GeminiContentUrl> Deliverables { get; set; }
        public List<GeminiMapSection> AdditionalContents { get; set; }
        public List<GeminiContentToReplace> ContentsToReplace { get; set; }
        public List<string> EulaUrls { get; set; }
    }

    public class GeminiFileToRemove
    {
        public string PartNumber { get; set; }
        public long SizeInBytes { get; set; }
    }

    /// <summary>
    /// The map sections offered for a device, of one or more releases, and the hosts their
    /// deliverables' relative URLs are downloaded from.
    /// </summary>
    public class GetUpdatesResponse
    {
        public List<GeminiMapSection> Sections { get; set; }
        public DownloadHosts DownloadHosts { get; set; }
    }
}

namespace Networking.Omt.Dto.Vouchers
{
    public enum VoucherCodeType
    {
        ActivateOnly,
        OrderAndActivate,
        BirdsEye
    }

    /// <summary>
    /// Positional records: two requests built from the same values are equal.
    /// </summary>
    public record VoucherCodeDetailsRequest(string Code);

    /// <summary>
    /// UnitId is a uint, while the other unit ids in these shapes are long, so a long above
    /// 4294967295 does not fit and needs a checked conversion to catch that.
    /// </summary>
    public record RedeemVoucherCodeRequest(string Code, uint UnitId, string ProductCode, string CustomerGuid);

    public class RedeemableProduct
    {
        public string PartNumber { get; set; }
        public string Name { get; set; }
        public string ShortDescription { get; set; }
        public string Thumbnail { get; set; }
        public string CoverageImage { get; set; }
    }

    public class VoucherCodeDetailsResponse
    {
        public string Code { get; set; }
        public VoucherCodeType Type { get; set; }
        public bool IsRedeemed { get; set; }
        public List<RedeemableProduct> Products { get; set; }
    }
}

namespace Networking.Omt.Dto.ApplicationService
{
    /// <summary>
    /// Values run Info 0, Warn 1, Important 2 and Critical 3, so a test such as level &gt;=
    /// Important picks the two highest.
    /// </summary>
    public enum NotificationLevel
    {
        Info,
        Warn,
        Important,
        Critical
    }

    public enum NotificationMessageType
    {
        ApplicationMessage,
        ApplicationUpdate,
        MapReleaseMessage,
        ServerMessage,
        UnitMessage
    }

    public class NotificationMessage
    {
        public NotificationMessageType Type { get; set; }
        public NotificationLevel Level { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        /// <summary>
        /// Nullable, so a message need not name a unit.
        /// </summary>
        public long? UnitId { get; set; }
    }

    public class ApplicationUpdateResponse
    {
        public string VersionNumber { get; set; }
        public bool IsRequiredUpdate { get; set; }
        public bool CanInstallSilently { get; set; }
        /// <summary>
        /// A UrlDto, so the installer's URL comes with its MD5, its optional size and whether it is
        /// relative.
        /// </summary>
        public UrlDto FileUrl { get; set; }
    }
}

namespace Networking.Omt.Dto.AppConfig
{
    public class AppRule
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}

namespace Networking.SyncServices
{
    public enum AuthType
    {
        Standard,
        Auth,
        NoToken
    }

    public enum UploadType
    {
        Normal,
        Zip
    }
}

namespace Networking.Ghs.Dto
{
    /// <summary>
    /// Shares the name AccountStatus with MarineChartService.AccountStatus but holds only whether
    /// the account exists.
    /// </summary>
    public class AccountStatus
    {
        public bool Exists { get; set; }
    }
}

namespace Networking.Omt.Dto.UploadConfigService
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// A unit's upload settings, kept as the service sent them; the sync code reads them into its
    /// own shape.
    /// </summary>
    public class UnitUploadSettings
    {
        /// <summary>
        /// Newtonsoft.Json puts every JSON property that matches no member into Values; the class
        /// has no other members, so all properties land here, keyed by their JSON names.
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, JToken> Values { get; set; }
    }
}

namespace Networking.SyncServices.Dto
{
    /// <summary>
    /// One message of a failed import: its text and its code.
    /// </summary>
    public record ImportMessage(string Content, int Code);

    public class ImportFailure
    {
        public List<ImportMessage> Messages { get; set; }
    }

    public class DetailedImportResult
    {
        public List<ImportFailure> Failures { get; set; }
    }

    public class UploadResponse
    {
        /// <summary>
        /// Typed as System.Net.HttpStatusCode, so a 201 compares equal to HttpStatusCode.Created.
        /// </summary>
        public System.Net.HttpStatusCode ResponseCode { get; set; }
        public string ActivityUploadLocation { get; set; }
        /// <summary>
        /// Nullable, so a response without a delay leaves null.
        /// </summary>
        public int? ActivityUploadDelay { get; set; }
        public DetailedImportResult DetailedImportResult { get; set; }
    }
}

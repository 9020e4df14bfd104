using System;
using System.Collections.Generic;
using Networking.Omt.Dto.Common;

namespace Networking.Omt.Dto.Gemini
{
    public class GeminiMapIdentifier
    {
        public string MapImagePartNumber { get; set; }
    }

    public class GeminiMapSection
    {
        public string PartNumber { get; set; }
        public GeminiMapIdentifier Identifier { get; set; }
        public Release Release { get; set; }
        public bool IsReinstall { get; set; }
        public List<UrlDto> Deliverables { get; set; }
        public List<GeminiMapSection> AdditionalContents { get; set; }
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

    public record VoucherCodeDetailsRequest(string Code);

    public class RedeemableProduct
    {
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
    public enum NotificationLevel
    {
        Info,
        Warn,
        Important,
        Critical
    }
}

namespace Networking.Omt.Dto.AppConfig
{
    public class AppConfig
    {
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
    public class AccountStatus
    {
        public bool Exists { get; set; }
    }
}

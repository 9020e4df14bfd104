/*
 * Mutable request that bundles the target device, optional first-party and third-party DLC groups,
 * safety-camera regions, locale, storage permissions and product type for an install. Each nested
 * group pairs a content list with either a download part number or an activation URL and token.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Operation;
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Dlc
{
   public class InstallDlcRequest
   {
      public Service.Device.IDetailedDevice Device { get; set; }
      public FirstPartyDlcGroup FirstPartyDlc { get; set; }
      public ThirdPartyDlcGroup ThirdPartyDlc { get; set; }
      public List<SafetyCameraRegion> SafetyCameraRegions { get; set; }
      public string Locale { get; set; }
      public bool AllowInternal { get; set; }
      public bool AllowSD { get; set; }
      public ProductType? ProductType { get; set; }

      public class FirstPartyDlcGroup
      {
         public List<FirstPartyDlcContent> Content { get; set; }
         public string DownloadPartNumber { get; set; }
      }

      public class ThirdPartyDlcGroup
      {
         public List<ThirdPartyDlcContent> Content { get; set; }
         public Uri ActivationUrl { get; set; }
         public string ActivationToken { get; set; }
      }
   }
}

/*
 * Converts either of two DTO shapes for DLC download details, one from a cartography protobuf
 * namespace and one from a networking namespace, into a single model that holds EULA URLs, a part
 * number and FirstPartyDlcContent items. Both constructors follow the same steps. Each matching
 * GetContent overload maps a download recursively, so nested additional downloads become nested
 * content.
 */
using System.Collections.Generic;
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc;
using Networking.Omt.Dto.DlcService;

namespace Dorleren.Omt.Service.Dlc
{
   public class FirstPartyDlcDownloadDetails
   {
      private readonly List<string> m_eulaUrls;
      private readonly string m_partNumber;
      private readonly List<FirstPartyDlcContent> m_dlcDownloads;

      public IReadOnlyList<string> EulaUrls => m_eulaUrls;
      public string PartNumber => m_partNumber;
      public IReadOnlyList<FirstPartyDlcContent> DlcDownloads => m_dlcDownloads.AsReadOnly();

      public FirstPartyDlcDownloadDetails(DlcDownloadDetails dto)
      {
         m_eulaUrls = new List<string>();
         m_dlcDownloads = new List<FirstPartyDlcContent>();

         // A null DTO leaves empty lists and a null part number instead of throwing.
         if (dto == null) { return; }

         // Null EULA and download collections are treated as empty.
         m_eulaUrls.AddRange(dto.EulaUrls ?? Enumerable.Empty<string>());
         m_partNumber = dto.PartNumber;

         foreach (var download in dto.DlcDownloads ?? Enumerable.Empty<Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc.DlcDownload>())
         {
            m_dlcDownloads.Add(GetContent(download));
         }
      }

      public FirstPartyDlcDownloadDetails(DownloadableContent dto)
      {
         m_eulaUrls = new List<string>();
         m_dlcDownloads = new List<FirstPartyDlcContent>();

         if (dto == null) { return; }

         m_eulaUrls.AddRange(dto.EulaUrls ?? Enumerable.Empty<string>());
         m_partNumber = dto.PartNumber;

         foreach (var download in dto.DlcDownloads ?? Enumerable.Empty<Networking.Omt.Dto.DlcService.DlcDownload>())
         {
            m_dlcDownloads.Add(GetContent(download));
         }
      }

      private static FirstPartyDlcContent GetContent(Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc.DlcDownload dto)
      {
         // A blank URL becomes a null Uri, so the content is built without a Downloadable; a
         // malformed URL or a blank part number throws, and the exception leaves the outer
         // constructor.
         return new FirstPartyDlcContent(
            dto.PartNumber,
            string.IsNullOrWhiteSpace(dto.DownloadUrl) ? null : new System.Uri(dto.DownloadUrl),
            dto.SizeInBytes,
            dto.MD5,
            dto.ContentTypes,
            dto.DestinationFileName,
            dto.AdditionalDownloads.Select(GetContent).ToArray());
      }

      private static FirstPartyDlcContent GetContent(Networking.Omt.Dto.DlcService.DlcDownload dto)
      {
         // Same mapping for the networking DTO; the recursion through Select reaches any nesting
         // depth of additional downloads.
         return new FirstPartyDlcContent(
            dto.PartNumber,
            string.IsNullOrWhiteSpace(dto.DownloadUrl) ? null : new System.Uri(dto.DownloadUrl),
            dto.SizeInBytes,
            dto.MD5,
            dto.ContentTypes,
            dto.DestinationFileName,
            dto.AdditionalDownloads.Select(GetContent).ToArray());
      }
   }
}

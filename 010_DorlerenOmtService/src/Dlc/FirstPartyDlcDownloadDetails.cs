using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Holds the EULA urls, part number and downloads for one first party DLC, built from a service
    /// DTO.
    /// </summary>
    public class FirstPartyDlcDownloadDetails
    {
        private readonly List<string> m_eulaUrls;
        private readonly string m_partNumber;
        private readonly List<FirstPartyDlcContent> m_dlcDownloads;

        /// <summary>
        /// Read-only list of EULA urls to the service
        /// </summary>
        public IReadOnlyList<string> EulaUrls
        {
            // Returned as the list itself rather than a read-only wrapper, unlike DlcDownloads.
            get { return m_eulaUrls; }
        }

        public string PartNumber
        {
            get { return m_partNumber; }
        }

        /// <summary>
        /// List of downloads associated with the parent DLC
        /// </summary>
        public IReadOnlyList<FirstPartyDlcContent> DlcDownloads
        {
            get { return m_dlcDownloads.AsReadOnly(); }
        }

        /// <summary>
        /// Constructs a <see cref="FirstPartyDlcDownloadDetails"/> object
        /// using the specified DLC details DTO
        /// </summary>
        /// <param name="dto">The DLC details DTO or null</param>
        public FirstPartyDlcDownloadDetails(DlcDownloadDetails dto)
        {
            m_eulaUrls = new List<string>();
            m_dlcDownloads = new List<FirstPartyDlcContent>();

            // A null DTO leaves both lists empty and the part number null.
            if (dto == null)
                return;

            m_eulaUrls.AddRange(dto.EulaUrls ?? Enumerable.Empty<string>());
            m_partNumber = dto.PartNumber;
            foreach (DlcDownload parentDownload in dto.DlcDownloads ?? Enumerable.Empty<DlcDownload>())
            {
                m_dlcDownloads.Add(GetContent(parentDownload));
            }
        }

        /// <summary>
        /// Creates a <see cref="FirstPartyDlcContent"/> object from a DTO
        /// </summary>
        /// <param name="dto">The download DTO</param>
        private static FirstPartyDlcContent GetContent(DlcDownload dto)
        {
            return new FirstPartyDlcContent(
                    dto.PartNumber,
                    string.IsNullOrWhiteSpace(dto.DownloadUrl) ? null : new Uri(dto.DownloadUrl),
                    dto.SizeInBytes,
                    dto.MD5,
                    dto.ContentTypes,
                    dto.DestinationFileName,
                    dto.AdditionalDownloads
                       .Select(GetContent)
                       .ToArray());
        }
    }
}

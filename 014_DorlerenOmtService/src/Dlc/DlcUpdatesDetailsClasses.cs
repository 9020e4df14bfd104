/*
 * Shapes of the JSON reply deserialized by DlcService.GetExternalDlcUpdatesAsync: external updates
 * with their downloads, each giving URL, key, size, MD5 and data types, plus safety camera
 * details.
 */
using System.Collections.Generic;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc;

namespace Dorleren.Omt.Service.Dlc
{
    public class DlcUpdatesDetails
    {
        public List<DlcUpdateDownloadDetails> Downloads { get; set; }
        public string EulaUrl { get; set; }
        public string Name { get; set; }
    }

    public class DlcUpdateDetailsResponse
    {
        public List<DlcUpdatesDetails> DlcUpdateDetails;
        public List<SafetyCameraUpdateDetails> SafetyCameraUpdateDetails;
    }

    public class DlcUpdateDownloadDetails
    {
        /// <summary>
        /// Null and 0 both end as null; GetExternalDlcUpdates turns 0 into null.
        /// </summary>
        public long? SizeInBytes { get; set; }
        public string DownloadUrl { get; set; }
        public List<string> DataTypes { get; set; }
        public string DownloadKey { get; set; }
        public string Md5 { get; set; }
    }
}

/*
 * Mutable bag of unit display details, filled in property by property. Nothing is validated, so
 * strings stay null and UnitId stays zero until set. UnitId here is a long, unlike the uint in
 * DataStoreEntry.
 */
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    public class UnitDisplayInfoResponse
    {
        public long UnitId { get; set; }
        public string SerialNumber { get; set; }
        public string GraphicUrl { get; set; }
        public ExpansionType ExpansionType { get; set; }
        public string SupportPageUrl { get; set; }
        public MapStorageLocation MapStorageLocation { get; set; }
        public string DeviceModel { get; set; }
        public string SegmentType { get; set; }
        public bool IsGemini { get; set; }
        public bool NeedsUpdateTxt { get; set; }
    }
}

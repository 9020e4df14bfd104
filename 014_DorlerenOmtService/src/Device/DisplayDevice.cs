/*
 * Immutable set of display values for one device: model, market segment, image and support links,
 * serial number, map storage and expansion type. All of them are fixed by the constructor and
 * exposed as read-only properties.
 */
using System;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    public class DisplayDevice
    {
        /// <summary>
        /// Assigned only in the constructor; nothing else writes these fields.
        /// </summary>
        private long m_unitId;
        private string m_model;
        private MarketSegment m_marketSegment;
        private Uri m_imageUri;
        private Uri m_supportUri;
        private string m_serial;
        private MapStorageLocation m_mapStorageLocation;
        private ExpansionType m_expansionType;
        private bool m_isGemini;
        private bool m_needsUpdateTxt;

        public long UnitId => m_unitId;

        public string DeviceModel => m_model;

        public MarketSegment MarketSegment => m_marketSegment;

        public Uri ImageUri => m_imageUri;

        public Uri SupportPageUri => m_supportUri;

        public string SerialNumber => m_serial;

        public MapStorageLocation MapStorageLocation => m_mapStorageLocation;

        public ExpansionType ExpansionType => m_expansionType;

        public bool IsGemini => m_isGemini;

        public bool NeedsUpdateTxt => m_needsUpdateTxt;

        /// <summary>
        /// Parameters run in a different order than the fields, with market segment third; the two
        /// flags are optional, so callers that omit them get false for IsGemini and NeedsUpdateTxt.
        /// </summary>
        public DisplayDevice(long unitId, string model, MarketSegment marketSegment, Uri imageUri, Uri supportUri, string serial, MapStorageLocation mapLocation, ExpansionType expansionType, bool isGemini = false, bool needsUpdateTxt = false)
        {
            m_unitId = unitId;
            m_model = model;
            m_imageUri = imageUri;
            m_supportUri = supportUri;
            m_serial = serial;
            m_mapStorageLocation = mapLocation;
            m_expansionType = expansionType;
            m_marketSegment = marketSegment;
            m_isGemini = isGemini;
            m_needsUpdateTxt = needsUpdateTxt;
        }
    }
}

using System;
using System.Runtime.Serialization;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Display details for one unit. All values are set once in the constructor and never changed.
    /// </summary>
    [DataContract]
    public class DisplayDevice
    {
        [DataMember(Order = 0, Name = "UnitId")]
        private long m_unitId;
        [DataMember(Order = 1, Name = "Model")]
        private string m_model;
        [DataMember(Order = 2, Name = "MarketSegment")]
        private MarketSegment m_marketSegment;
        [DataMember(Order = 3, Name = "ImageUri")]
        private Uri m_imageUri;
        [DataMember(Order = 4, Name = "SupportUri")]
        private Uri m_supportUri;
        [DataMember(Order = 5, Name = "Serial")]
        private string m_serial;
        [DataMember(Order = 6, Name = "MapStorageLocation")]
        private MapStorageLocation m_mapStorageLocation;
        [DataMember(Order = 7, Name = "ExpansionType")]
        private ExpansionType m_expansionType;
        [DataMember(Order = 8, Name = "IsGemini")]
        private bool m_isGemini;
        [DataMember(Order = 9, Name = "NeedsUpdateTxt")]
        private bool m_needsUpdateTxt;

        /// <summary>
        /// Gets the unit id
        /// </summary>
        public long UnitId
        {
            get { return m_unitId; }
        }

        /// <summary>
        /// Gets the market name of the device
        /// </summary>
        public string DeviceModel
        {
            get { return m_model; }
        }

        /// <summary>
        /// Gets the device market segment
        /// </summary>
        public MarketSegment MarketSegment
        {
            get { return m_marketSegment; }
        }

        /// <summary>
        /// Gets the imageUri that can be used to download an image for the device
        /// </summary>
        public Uri ImageUri
        {
            get { return m_imageUri; }
        }

        /// <summary>
        /// Gets the uri that can be used to navigate to the support page for the device
        /// </summary>
        public Uri SupportPageUri
        {
            get { return m_supportUri; }
        }

        /// <summary>
        /// Gets device serial number, null if no serial number queried
        /// </summary>
        public string SerialNumber
        {
            // Null when no serial number was queried.
            get { return m_serial; }
        }

        /// <summary>
        /// Gets the various storage option for map data DLCs for the device
        /// </summary>
        public MapStorageLocation MapStorageLocation
        {
            get { return m_mapStorageLocation; }
        }

        /// <summary>
        /// Gets the device expansion type
        /// </summary>
        public ExpansionType ExpansionType
        {
            get { return m_expansionType; }
        }

        /// <summary>
        /// Gets whether or not the device is a gemini
        /// </summary>
        public bool IsGemini
        {
            get { return m_isGemini; }
        }

        /// <summary>
        /// Gets whether or not an update_v2.txt is required
        /// </summary>
        public bool NeedsUpdateTxt
        {
            get { return m_needsUpdateTxt; }
        }

        /// <summary>
        /// Initializes a new <see cref="DisplayDevice"/>
        /// </summary>
        public DisplayDevice(
            long unitId,
            string model,
            MarketSegment marketSegment,
            Uri imageUri,
            Uri supportUri,
            string serial,
            MapStorageLocation mapLocation,
            ExpansionType expansionType,
            bool isGemini = false,
            bool needsUpdateTxt = false)
        {
            // The Gemini and update text flags default to false when omitted.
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

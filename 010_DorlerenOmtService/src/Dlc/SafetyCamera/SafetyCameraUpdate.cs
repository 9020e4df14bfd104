using System;
using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Dlc.SafetyCamera
{
    /// <summary>
    /// Represents the update for a safety camera with 1 or more regions that can be updated
    /// </summary>
    public class SafetyCameraUpdate : IUpdate, ILicensed
    {
        /// <summary>
        /// Groups the regions of one safety camera product and splits them into updates and
        /// reinstalls.
        /// </summary>
        private readonly IUpdateKey m_updateKey;
        private readonly List<SafetyCameraRegion> m_regions;
        private readonly string m_partNumber;
        private readonly List<Uri> m_eulaUrls;
        private readonly string m_displayName;

        /// <summary>
        /// Gets the update key
        /// </summary>
        public IUpdateKey UpdateKey
        {
            get { return m_updateKey; }
        }

        /// <summary>
        /// Gets the Safety Camera update display name
        /// </summary>
        public string DisplayName
        {
            get { return m_displayName; }
        }

        /// <summary>
        /// Gets a list of eula urls
        /// </summary>
        public IReadOnlyList<Uri> EulaUrls
        {
            get { return m_eulaUrls.AsReadOnly(); }
        }

        /// <summary>
        /// gets the part number for the safety camera
        /// </summary>
        public string PartNumber
        {
            get { return m_partNumber;}
        }
        
        /// <summary>
        /// Gets a list of regions for the update
        /// </summary>
        public IReadOnlyList<SafetyCameraRegion> RegionUpdates
        {
            // Filtered each time the property is read, so every call gives a new list.
            // RegionUpdates and RegionReinstalls together cover all regions exactly once.
            get { return m_regions.Where(x => !x.IsReinstall).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets a list of regions for the reinstalls
        /// </summary>
        public IReadOnlyList<SafetyCameraRegion> RegionReinstalls
        {
            get { return m_regions.Where(x => x.IsReinstall).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Constructs a new safety camera update object with the specified key and regions
        /// </summary>
        public SafetyCameraUpdate(IUpdateKey key, IEnumerable<SafetyCameraRegion> regions, string partNumber, Uri eulaUrl, string displayName)
        {
            // Only the key is required. Null regions give an empty list and a null EULA url gives
            // no EULA.
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            m_updateKey = key;
            m_regions = regions?.ToList() ?? Enumerable.Empty<SafetyCameraRegion>().ToList();
            m_partNumber = partNumber;
            m_displayName = displayName;
            m_eulaUrls = new List<Uri>();
            if (eulaUrl != null)
                m_eulaUrls.Add(eulaUrl);
        }
    }
}

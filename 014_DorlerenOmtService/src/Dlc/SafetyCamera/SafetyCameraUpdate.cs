using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Dlc.SafetyCamera
{
    /// <summary>
    /// Software update for safety camera.
    /// </summary>
    public class SafetyCameraUpdate : IUpdate, ILicensed
    {
        /// <summary>
        /// Updates and reinstalls share one list and are split by IsReinstall each time the
        /// properties are read.
        /// </summary>
        private readonly IUpdateKey m_updateKey;
        private readonly List<SafetyCameraRegion> m_regions;
        private readonly string m_partNumber;
        private readonly List<Uri> m_eulaUrls;
        private readonly string m_displayName;

        /// <inheritdoc />
        public IUpdateKey UpdateKey => m_updateKey;
        /// <inheritdoc />
        public string DisplayName => m_displayName;

        /// <inheritdoc />
        public IReadOnlyList<Uri> EulaUrls => m_eulaUrls.AsReadOnly();

        /// <summary>
        /// Part number.
        /// </summary>
        public string PartNumber => m_partNumber;

        /// <summary>
        /// A list of regional updates.
        /// </summary>
        public IReadOnlyList<SafetyCameraRegion> RegionUpdates
        {
            get
            {
                // Builds a fresh filtered copy on every read, so the returned list does not follow
                // later changes and repeated reads allocate each time.
                return m_regions
                    .Where(x => !x.IsReinstall)
                    .ToList()
                    .AsReadOnly();
            }
        }
        
        /// <summary>
        /// A list of regional reinstalls.
        /// </summary>
        public IReadOnlyList<SafetyCameraRegion> RegionReinstalls
        {
            get
            {
                return m_regions
                    .Where(x => x.IsReinstall)
                    .ToList()
                    .AsReadOnly();
            }
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Update key.</param>
        /// <param name="regions">A list of regions.</param>
        /// <param name="partNumber">Part number.</param>
        /// <param name="eulaUrl">EULA URL.</param>
        /// <param name="displayName">Display name.</param>
        /// <exception cref="ArgumentNullException">Thrown when key is null.</exception>
        public SafetyCameraUpdate(IUpdateKey key, IEnumerable<SafetyCameraRegion> regions, string partNumber, Uri eulaUrl, string displayName)
        {
            // Only the key is required; a null region list becomes an empty list and a null EULA
            // URL gives an empty EulaUrls.
            if (key == null) throw new ArgumentNullException(nameof(key));
            m_updateKey = key;
            // Copying the regions means the caller's collection can change later without affecting
            // this update.
            m_regions = regions?.ToList() ?? Enumerable.Empty<SafetyCameraRegion>().ToList();
            m_partNumber = partNumber;
            m_displayName = displayName;

            m_eulaUrls = new List<Uri>();
            if (eulaUrl != null) m_eulaUrls.Add(eulaUrl);
        }
    }
}

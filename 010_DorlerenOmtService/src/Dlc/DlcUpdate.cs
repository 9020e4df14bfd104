using System;
using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents a general DLC group
    /// </summary>
    public class DlcUpdate : IUpdate
    {
        private readonly IUpdateKey m_updateKey;
        private readonly List<ThirdPartyDlcContent> m_downloadables;
        private readonly List<Uri> m_eulaUrls;
        private readonly string m_displayName;

        /// <summary>
        /// Gets the update key for the DLC
        /// </summary>
        public IUpdateKey UpdateKey
        {
            get { return m_updateKey; }
        }

        /// <summary>
        /// Gets a list of downloadables for the associated DLC
        /// </summary>
        public IReadOnlyList<ThirdPartyDlcContent> Downloadables
        {
            get { return m_downloadables.AsReadOnly(); }
        }

        /// <summary>
        /// Gets a list of eulas for the DLC
        /// </summary>
        public IReadOnlyList<Uri> EulaUrls
        {
            get { return m_eulaUrls.AsReadOnly(); }
        }

        /// <summary>
        /// The display name for the DLC group
        /// </summary>
        public string DisplayName
        {
            get { return m_displayName; }
        }

        /// <summary>
        /// Initializes a new <see cref="DlcUpdate"/> object with the specified downloadables
        /// </summary>
        /// <param name="downloadables">Associated downloadables</param>
        /// <param name="eulaUrl">Url for the exclusion eula</param>
        /// <param name="displayName">The display name for the DLC group</param>
        public DlcUpdate(IEnumerable<ThirdPartyDlcContent> downloadables, Uri eulaUrl, string displayName)
        {
            // A new random key is made for each instance, so two groups built from the same
            // downloadables never share an update key.
            m_updateKey = new UpdateKey(UpdateType.GeneralDlc, Guid.NewGuid().ToString());
            // A null sequence becomes an empty list.
            m_downloadables = downloadables?.ToList() ?? Enumerable.Empty<ThirdPartyDlcContent>().ToList();
            m_displayName = displayName;
            // At most one EULA url is kept. A null url gives an empty list.
            m_eulaUrls = eulaUrl == null
                ? Enumerable.Empty<Uri>().ToList()
                : new List<Uri> { eulaUrl };
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents the response when querying for chart content.
    /// </summary>
    public class ChartManifestResponse
    {
        private readonly List<ChartImage> m_images;
        private readonly bool m_doesAccountSupportNMaps;

        public IReadOnlyList<ChartImage> Images
        {
            get { return m_images.AsReadOnly(); }
        }
        public bool DoesAccountSupportNMaps
        {
            get { return m_doesAccountSupportNMaps; }
        }

        /// <summary>
        /// Creates a new instance of <see cref="ChartManifestResponse"/> class.
        /// </summary>
        /// <param name="images">The chart content.</param>
        /// <param name="doesAccountSupportNMaps">Flag if the account supports NMaps in any device.</param>
        public ChartManifestResponse(IEnumerable<ChartImage> images, bool doesAccountSupportNMaps)
        {
            // A null image list becomes an empty list, so Images never returns null. The list is
            // copied, so later changes to the caller's sequence are not seen.
            m_images = images != null ? images.ToList() : new List<ChartImage>();
            m_doesAccountSupportNMaps = doesAccountSupportNMaps;
        }
    }
}

using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Map;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// Two downloadables are equal when their path and query match and their host lists match in
    /// the same order.
    /// </summary>
    public class DownloadablePayloadComparer : IEqualityComparer<IDownloadable>
    {
        public bool Equals(IDownloadable x, IDownloadable y)
        {
            // If both are the same reference, if is equal to itself and should be considered equal
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // If one is null, but not both, it is not equal
            if (x == null)
            {
                return (y == null);
            }

            // If the other is null, since not both can be null (one is null, other is not)
            if (y == null)
            {
                return false;
            }

            // If the download paths don't match, not are not equal and no need to compare the hosts
            if (!x.DeliverablePathAndQuery.Equals(y.DeliverablePathAndQuery))
            {
                return false;
            }

            // Compare the list of host names
            return x.DownloadHosts.AllHosts.SequenceEqual(y.DownloadHosts.AllHosts);
        }

        public int GetHashCode(IDownloadable obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // With path hash p and hosts h1, h2 this gives ((397 + p) * 397 + h1) * 397 + h2; null
            // hosts add 0, and overflow wraps in an unchecked context.
            int result = 1;
            result = (result * 397) + obj.DeliverablePathAndQuery.GetHashCode();
            return obj.DownloadHosts.AllHosts.Aggregate(result, (current, uri) => (current * 397) + (uri != null ? uri.GetHashCode() : 0));
        }
    }

    /// <summary>
    /// Map contents are equal when manifest URL, main downloadable and additional content, in
    /// order, all match.
    /// </summary>
    public class MapPayloadComparer : IEqualityComparer<IMapContent>
    {
        public bool Equals(IMapContent x, IMapContent y)
        {
            // If both are the same reference, if is equal to itself and should be considered equal
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // If one is null, but not both, it is not equal
            if (x == null)
            {
                return (y == null);
            }

            // If the other is null, since not both can be null (one is null, other is not)
            if (y == null)
            {
                return false;
            }

            if (x.Downloadable.ManifestUrl != y.Downloadable.ManifestUrl)
            {
                return false;
            }

            // Check the map image download
            DownloadablePayloadComparer comp = new DownloadablePayloadComparer();
            if (!comp.Equals(x.Downloadable, y.Downloadable))
            {
                return false;
            }

            // Additional content is compared pairwise in sequence order using the downloadable
            // rules above.
            if (!x.AdditionalContent.SequenceEqual(y.AdditionalContent, comp))
            {
                return false;
            }

            return true;
        }

        public int GetHashCode(IMapContent obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Hash covers only the manifest URL and additional content; both must match for
            // equality, so equal contents still hash equally.
            int result = 1;
            result = (397 * result) + (obj.Downloadable.ManifestUrl != null ? obj.Downloadable.ManifestUrl.GetHashCode() : 0);
            DownloadablePayloadComparer comparer = new DownloadablePayloadComparer();
            return obj.AdditionalContent.Aggregate(result, (current, add) => (397 * current) + comparer.GetHashCode(add));
        }
    }
}

/*
 * Compares map contents by value. Two contents are equal when their downloadables share a manifest
 * URL and match under DownloadablePayloadComparer, and their additional content matches item by
 * item. GetHashCode mixes the manifest URL hash with each additional item's hash, using the
 * multiplier 397.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class MapPayloadComparer : IEqualityComparer<IMapContent>
    {
        public bool Equals(IMapContent x, IMapContent y)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x is null)
                return ReferenceEquals(null, y);

            if (y is null)
                return false;

            if (x.Downloadable.ManifestUrl != y.Downloadable.ManifestUrl)
                return false;

            var comparer = new DownloadablePayloadComparer();
            if (!comparer.Equals(x.Downloadable, y.Downloadable))
                return false;

            // SequenceEqual depends on order, so the same additional items in a different order
            // compare unequal.
            if (!x.AdditionalContent.SequenceEqual(y.AdditionalContent, comparer))
                return false;

            return true;
        }

        public int GetHashCode(IMapContent obj)
        {
            if (obj is null) return 0;
            // unchecked lets the repeated multiply by 397 wrap around instead of throwing on
            // overflow.
            unchecked
            {
                var hash = 1;
                hash = (397 * hash) + (obj.Downloadable.ManifestUrl != null ? obj.Downloadable.ManifestUrl.GetHashCode() : 0);
                var comparer = new DownloadablePayloadComparer();
                return obj.AdditionalContent.Aggregate(hash, (current, add) => (397 * current) + comparer.GetHashCode(add));
            }
        }
    }
}

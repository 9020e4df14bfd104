/*
 * Compares downloadables by value. Two payloads are equal when their deliverable path-and-query
 * strings match and their download host lists hold the same hosts in the same order, so hosts [a,
 * b] and [b, a] count as different. GetHashCode folds the same fields in order with a multiplier
 * of 397, so equal payloads hash alike and the comparer can back sets, dictionaries and Distinct.
 */
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class DownloadablePayloadComparer : IEqualityComparer<IDownloadable>
    {
        public bool Equals(IDownloadable x, IDownloadable y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null)
                return y == null;
            if (y == null)
                return false;

            if (!x.DeliverablePathAndQuery.Equals(y.DeliverablePathAndQuery))
                return false;

            return x.DownloadHosts.AllHosts.SequenceEqual(y.DownloadHosts.AllHosts);
        }
        
        public int GetHashCode(IDownloadable obj)
        {
            if (obj == null)
                return 0;

            unchecked
            {
                var hashCode = 1;
                hashCode = (hashCode * 397) + obj.DeliverablePathAndQuery.GetHashCode();
                return obj.DownloadHosts.AllHosts.Aggregate(hashCode, (current, uri) => (current * 397) + (uri?.GetHashCode() ?? 0));
            }
        }
    }
}

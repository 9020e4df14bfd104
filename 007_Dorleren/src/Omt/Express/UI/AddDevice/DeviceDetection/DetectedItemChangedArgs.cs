/*
 * Carries the detected items added and the string keys removed in one change. A null for either
 * argument becomes an empty sequence, so handlers can enumerate both without checking for null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class DetectedItemChangedArgs : System.EventArgs
    {
        public IEnumerable<IDetectedItemModel> Inserted { get; }
        public IEnumerable<string> Removed { get; }

        public DetectedItemChangedArgs(IEnumerable<IDetectedItemModel> inserted, IEnumerable<string> removed)
        {
            Inserted = inserted ?? Enumerable.Empty<IDetectedItemModel>();
            Removed = removed ?? Enumerable.Empty<string>();
        }
    }
}

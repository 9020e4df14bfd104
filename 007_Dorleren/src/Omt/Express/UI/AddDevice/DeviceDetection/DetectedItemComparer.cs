/*
 * Orders detected items so that supported ones come before UnsupportedDeviceViewModel instances,
 * and null items go after everything else. Any other pair compares as equal, so the comparer only
 * splits items into these groups and leaves order within a group to the sort that uses it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class DetectedItemComparer : IComparer<IDetectedItemModel>
    {
        public int Compare(IDetectedItemModel x, IDetectedItemModel y)
        {
            if (x == null)
            {
                return 1;
            }

            if (y == null)
            {
                return -1;
            }

            if (IsInvalidDevice(x))
            {
                if (IsInvalidDevice(y))
                {
                    return 0;
                }

                return 1;
            }

            if (IsInvalidDevice(y))
            {
                return -1;
            }

            // Both items are supported here. Like two unsupported items, they tie and return 0.
            return 0;
        }

        private bool IsInvalidDevice(IDetectedItemModel model)
        {
            return model is UnsupportedDeviceViewModel;
        }
    }
}

/*
 * Maps a nullable FIT Bool to bool, where null or any non-True value gives false.
 */
using Dynastream.Fit;

namespace Dorleren.Omt.Device.Detection.DotNet
{
    public static class FitDataExtensions
    {
        public static bool ToBoolValue(this Bool? value)
        {
            return value != null && value.Value == Bool.True;
        }
    }
}

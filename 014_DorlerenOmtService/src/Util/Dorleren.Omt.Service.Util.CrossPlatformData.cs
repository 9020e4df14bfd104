/*
 * Declares attempts to prevent and to restore computer sleep, each reporting success as a bool.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.WhiteLabelCheckout;

namespace Dorleren.Omt.Service.Util
{
    public interface IComputerPowerUtil
    {
        bool TryPreventComputerSleep();
        bool TryRestoreComputerSleep();
    }
}

/*
 * Reports whether a detailed map update is a reinstall. It uses the device update's flag whenever
 * a device update exists, even when that flag is false, and otherwise uses the computer update's
 * flag.
 */
namespace Dorleren.Omt.Service.Update
{
    public static class DetailedMapUpdateExtensions
    {
        public static bool HasReinstall(this Map.DetailedMapUpdate update)
        {
            if (update.DeviceMapUpdate != null)
            {
                return update.DeviceMapUpdate.IsReinstall;
            }

            return update.ComputerMapUpdate != null && update.ComputerMapUpdate.IsReinstall;
        }
    }
}

/*
 * Scheme, host and query-key strings for application launch messages, including the key that
 * carries a device id.
 */
namespace Dorleren.Omt.Express.Shared.Navigation
{
    public static class MessageConstants
    {
        public const string BasicAppLaunchMessageScheme = "basiclaunch";
        public const string AppLaunchMessageHost = "launch";
        public const string DeviceIdQueryKey = "deviceId";
    }
}

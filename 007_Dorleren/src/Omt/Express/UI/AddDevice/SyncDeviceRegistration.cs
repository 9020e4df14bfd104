using Dorleren.Omt.Express.UI.Wifi;
using Networking.Connect.Dto.DeviceService;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// The outcome of registering a device with the fitness account: the Wi-Fi upload credentials it
    /// was given, or the reason it was refused with the choices the user has.
    /// </summary>
    public class SyncDeviceRegistration
    {
        public SyncDeviceRegistration(WifiOAuth wifiOAuthConsumerDto, string errorType, RegistrationOverrideOptions[] overrides, bool isHybrid, long currentTrackerId, string currentTrackerName)
        {
            WifiOAuthConsumerDto = wifiOAuthConsumerDto;
            ErrorType = errorType;
            Overrides = overrides ?? new RegistrationOverrideOptions[0];
            IsHybrid = isHybrid;
            CurrentTrackerId = currentTrackerId;
            CurrentTrackerName = currentTrackerName;
        }

        public WifiOAuth WifiOAuthConsumerDto { get; }

        /// <summary>Empty when the registration succeeded.</summary>
        public string ErrorType { get; }

        public RegistrationOverrideOptions[] Overrides { get; }

        public bool IsHybrid { get; }

        /// <summary>The account's active tracker when that is why the registration was refused.</summary>
        public long CurrentTrackerId { get; }

        public string CurrentTrackerName { get; }
    }
}

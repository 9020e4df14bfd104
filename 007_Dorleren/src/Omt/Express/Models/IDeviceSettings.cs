using System.Collections.Generic;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Express.Models
{
    //Notes:    This replaces Express 6  Dorleren.Omt.Shared.Models.DeviceSettings
    //          The old settings had a bunch of bitmasks that determined if the
    //          device was a weather device, etc which created an out of control
    //          enum that had hundreds of combinations. This just has bools.

    public interface IDeviceSettings
    {
        string FriendlyName { get; set; }
        string RegistrationEmail { get; set; }
        string RegistrationPhoneNumber { get; set; }
        string RegistrationUserName { get; set; }

        /// <summary>
        /// The same name also appears on IClientDevice. There it can be set, but its comment says
        /// it should not be written.
        /// </summary>
        bool ShouldAlwaysBackup { get; set; }
        bool EraseDataAfterSync { get; set; }

        bool IsHybridDevice { get; set; }

        bool HasSeenActivityTrackerPrompt { get; set; }

        double HistoricalTransferSpeed { get; set; }

        /// <summary>
        /// Both the list and its reference can be replaced. Callers holding the old list will not
        /// see a reassignment.
        /// </summary>
        IList<string> RejectedMaps { get; set; }

	    bool HasIgnoredWifiNoConnectAccountPrompt { get; set; }

        string PendingWlcOrderId { get; set; }

        /// <summary>
        /// The account token of the device; null while the device has no online account.
        /// </summary>
        OAuthData OAuthData { get; set; }
    }
}

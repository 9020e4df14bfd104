using System.Collections.Generic;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Being a struct, copies are independent, yet RejectedMaps is a reference shared by every
    /// copy.
    /// </summary>
    public struct DeviceSettings : IDeviceSettings
    {
        #region FriendlyName

        public string FriendlyName { get; set; }

        #endregion

        #region RegistrationEmail

        public string RegistrationEmail { get; set; }

        #endregion
        
        #region RegistrationPhoneNumber

        /// <summary>
        /// If user selects SMS registration option, we store their number in this property.
        /// </summary>
        public string RegistrationPhoneNumber { get; set; }

        #endregion

        #region RegistrationUserName

        /// <summary>
        /// This is the user name under which the unit was registered
        /// through GFD/Connect.
        /// </summary>
        public string RegistrationUserName { get; set; }

        #endregion

        #region ShouldAlwaysBackup

        /// <summary>
        /// Backup the personal data of the unit before updating?
        /// </summary>
        public bool ShouldAlwaysBackup { get; set; }

        #endregion

        #region EraseDataAfterSync

        public bool EraseDataAfterSync { get; set; }

        #endregion

        #region IsHybridDevice

        public bool IsHybridDevice { get; set; }

        #endregion

        #region HasSeenActivityTrackerPrompt

        public bool HasSeenActivityTrackerPrompt { get; set; }

        #endregion

        #region HistoricalTransferSpeed

        /// <summary>
        /// Kept per device and used as the device's past transfer speed.
        /// </summary>
        public double HistoricalTransferSpeed { get; set; }

        #endregion

        #region RejectedMaps

        /// <summary>
        /// May be null in a default instance, since structs do not initialise it.
        /// </summary>
        public IList<string> RejectedMaps { get; set; }

        #endregion

        #region HasIgnoredWifiNoConnectAccountPrompt

        public bool HasIgnoredWifiNoConnectAccountPrompt { get; set; }

        #endregion

        #region PendingWlcOrderId

        public string PendingWlcOrderId { get; set; }

        #endregion

        #region OAuthData

        public OAuthData OAuthData { get; set; }

        #endregion
    }
}

/*
 * Lists the consent types that must be granted before device sync and before sync upload.
 */
namespace Dorleren.Omt.Service.Consent
{
    public static class RequiredConsents
    {
        public static ConsentType[] DeviceSync = { ConsentType.ConnectPrivacy, ConsentType.GolfPrivacy };
        public static ConsentType[] SyncUpload = { ConsentType.ConnectUpload, ConsentType.AccountDeviceUpload };
    }
}

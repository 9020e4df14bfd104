/*
 * Full capability set of a device. It extends the basic flags with what the device supports for
 * updates, maps, firmware, ephemeris, purchases, registration, backup and apps, and with what an
 * update needs from it, such as a restart or user attention. Every member is a read-only bool.
 * IDetailedDevice.Capabilities returns this type, while IDeviceDetails.Capabilities returns only
 * IBasicCapabilities. Because IDetailedDevice inherits IDeviceDetails, its member hides the
 * narrower one, and which one a caller gets depends on the static type it holds.
 */
namespace Dorleren.Omt.Service.Device
{
    public interface ICapabilities : IBasicCapabilities
    {
        bool IsUnspecified { get; }
        bool IsAutomotivePND { get; }
        bool IsSmartband { get; }
        bool IsConnectOptional { get; }
        bool IsDataLostOnFirmwareUpdate { get; }
        bool SupportsDataBackup { get; }
        bool SupportsActivityTracking { get; }
        bool SupportsAutoOemUpdates { get; }
        bool SupportsAviationDatabaseUpdates { get; }
        bool SupportsFirmwareOnFirstSync { get; }
        bool SupportsFirmwareOnSync { get; }
        bool SupportsCourseViewUpdates { get; }
        bool SupportsAutoDownload { get; }
        bool SupportsUserSettings { get; }
        bool SupportsHandedness { get; }
        bool SupportsShortName { get; }
        bool SupportsVoicesAndVehicles { get; }
        bool SupportsVirbEdit { get; }
        bool SupportsSdCard { get; }
        bool SupportsUpdates { get; }
        bool SupportsOptionalUpdates { get; }
        bool SupportsMapInstall { get; }
        bool SupportsKenwoodPurchases { get; }
        bool SupportsMarketingEmails { get; }
        bool SupportsWellnessProfile { get; }
        bool SupportsGcmIncrementalUpdate { get; }
        bool SupportsScoreCards { get; }
        bool CanDeleteFilesForUpdates { get; }
        bool RequiresRestartOnSoftwareUpdate { get; }
        bool RequiresUserAttention { get; }
        bool ConsumesSoftwareUpdates { get; }
        bool IsChryslerAOEM { get; }
        bool SupportsFirmwareOnlyUpdates { get; }
        bool SupportsMapUpdateEmailNotifications { get; }
        bool SupportsSonyEphemeris { get; }
        bool SupportsMtkEphemeris { get; }
        bool HasDriveLog { get; }
        bool NeedsOAuthCredentials { get; }
        bool IsRegistrationSupported { get; }
        bool SupportsDlcPurchases { get; }
        bool SupportsConnectIqApps { get; }
    }
}

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Represents the features and capabilities of a device and contains boolean flags that describe those characteristics
    /// </summary>
    public interface ICapabilities : IBasicCapabilities
    {
        /// <summary>
        /// Gets a boolean which sets if the device is an unspecified device type.
        /// </summary>
        bool IsUnspecified { get; }

        /// <summary>
        /// Gets a boolean value which defines if this is a Automotive PND
        /// </summary>
        bool IsAutomotivePND { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device supports Smartband.
        /// </summary>
        bool IsSmartband { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is a Standalone Dash Cam.
        /// </summary>
        bool IsStandaloneDashCam { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device has integrated Dash Cam.
        /// </summary>
        bool HasIntegratedDashCam { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device supports connect optional
        /// </summary>
        bool IsConnectOptional { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device loses data on firmware updates.
        /// </summary>
        bool IsDataLostOnFirmwareUpdate { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports DataBackup.
        /// </summary>
        bool SupportsDataBackup { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Activity Tracking.
        /// </summary>
        bool SupportsActivityTracking { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports automatic updates for OEM.
        /// </summary>
        bool SupportsAutoOemUpdates { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Aviation Database Updates.
        /// </summary>
        bool SupportsAviationDatabaseUpdates { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports downloading firmware only on the 1st sync.
        /// </summary>
        bool SupportsFirmwareOnFirstSync { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports downloading firmware on any sync.
        /// </summary>
        bool SupportsFirmwareOnSync { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports CourseView updates.
        /// </summary>
        bool SupportsCourseViewUpdates { get; }

        /// <summary>
        /// Gets a boolean value which defines if the Auto updates are supported for this device.
        /// </summary>
        bool SupportsAutoDownload { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports user settings.
        /// </summary>
        bool SupportsUserSettings { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports setting Handedness.
        /// </summary>
        bool SupportsHandedness { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports setting ShortName.
        /// </summary>
        bool SupportsShortName { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Voices and Vehicles.
        /// </summary>
        bool SupportsVoicesAndVehicles { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Virb Edit.
        /// </summary>
        bool SupportsVirbEdit { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Dash Video.
        /// </summary>
        bool SupportsDashVideo { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is a device with SD cards.
        /// </summary>
        bool SupportsSdCard { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports software updates.
        /// </summary>
        bool SupportsUpdates { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Optional updates.
        /// </summary>
        bool SupportsOptionalUpdates { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Map Install.
        /// </summary>
        bool SupportsMapInstall { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Zalnodor Purchases.
        /// </summary>
        bool SupportsZalnodorPurchases { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Marketing emails.
        /// </summary>
        bool SupportsMarketingEmails { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Profile Settings.
        /// </summary>
        bool SupportsWellnessProfile { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device supports incremental updates
        /// </summary>
        bool SupportsGcmIncrementalUpdate { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device supports Score Cards.
        /// </summary>
        bool SupportsScoreCards { get; }

        /// <summary>
        /// Gets a boolean value which indicates that it is ok to delete files during environment setup for updates
        /// </summary>
        bool CanDeleteFilesForUpdates { get; }

        /// <summary>
        /// Gets a boolean value which indicates if the device requires a restart after a software update.
        /// </summary>
        bool RequiresRestartOnSoftwareUpdate { get; }

        /// <summary>
        /// Gets a boolean value which indicates if the device requires a user attention for clicking on update.
        /// </summary>
        bool RequiresUserAttention { get; }

        /// <summary>
        /// Gets a boolean value which indicates if the device consumes software updates.
        /// </summary>
        bool ConsumesSoftwareUpdates { get; }

        /// <summary>
        /// Gets a boolean which indicates wheter it is a Talvedex AOEM device.
        /// </summary>
        bool IsTalvedexAOEM { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device requires only firmware updates
        /// </summary>
        bool SupportsFirmwareOnlyUpdates { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Map Update Email Notifications dialog.
        /// </summary>
        bool SupportsMapUpdateEmailNotifications { get; }

        /// <summary>
        /// Gets a boolean value which defines if the device is supports Music Management
        /// </summary>
        bool SupportsMusicManagement { get; }

        /// <summary>
        /// Gets a boolean value which defines if device support shoppod
        /// </summary>
        bool SupportsShopPod { get; }

        /// <summary>
        /// Gets a boolean value which indicates that the device may need to be repaired using XMLRepair
        /// </summary>
        bool SupportsXmlRepair { get; }

        /// <summary>
        /// Gets a boolean value which indicates that the device may support downloading the Sony-Ephemeris file.
        /// </summary>
        bool SupportsSonyEphemeris { get; }

        /// <summary>
        /// Gets a boolean value which indicates that the device may support downloading the MTK-Ephemeris file.
        /// </summary>
        bool SupportsMtkEphemeris { get; }

        /// <summary>
        /// Gets a boolean value which indicates that the device supports setting up cellular data.
        /// </summary>
        bool SupportsCellularDataSetup { get; }

        /// <summary>
        /// Gets a boolean value which indicates that the device has drive log.
        /// </summary>
        bool HasDriveLog { get; }

        /// <summary>
        /// Gets a boolean value which indicates if the device has a oauth source file
        /// </summary>
        bool NeedsOAuthCredentials { get; }

        bool IsRegistrationSupported { get; }

        bool SupportsDlcPurchases { get; }

        bool SupportsConnectIqApps { get; }
    }
}

/*
 * Gives the program its localized strings and its window icons through static properties. Every
 * string property asks one lazily created ResourceManager for its own key, in the culture held in
 * Culture. Icons bypass the ResourceManager: each icon property reads a separate embedded .ico
 * stream and builds a new Icon from it. The class is partial, and the other pieces share the same
 * ResourceManager and culture fields.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Dorleren.Omt.Express.Properties
{
    /// <summary>
    /// The strings and icons of the program: the resource manager behind the generated pieces of this class, and the
    /// strings that the code reads and no piece holds.
    /// </summary>
    public partial class Resources
    {
        /// <summary>
        /// Created on the first read of ResourceManager and reused after that; every string
        /// property in this class looks its key up through it.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Stays null until Culture is set; with null, each lookup uses the current UI culture of
        /// the thread that reads the property.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// All members are static, so no instance is needed for a lookup.
        /// </summary>
        internal Resources()
        {
        }

        /// <summary>
        /// The base name must match the embedded .resources name; if the neutral resources cannot
        /// be found under it, ResourceManager throws MissingManifestResourceException on the first
        /// string lookup.
        /// </summary>
        public static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("Dorleren.Omt.Express.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The field is static, so setting Culture changes the language of every later lookup on
        /// every thread; strings read earlier are not updated.
        /// </summary>
        public static CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>
        /// Each read loads the embedded icon again and returns a new Icon object, so the caller
        /// holds the one it gets. Culture has no effect on icons.
        /// </summary>
        public static Icon Express_Win_Icon_1 => GetIcon("Express_Win_Icon_1");

        /// <summary>
        /// Same path as the other icon properties; only the resource name differs.
        /// </summary>
        public static Icon Express_Win_Icon_2 => GetIcon("Express_Win_Icon_2");

        public static Icon Express_Win_Icon_3 => GetIcon("Express_Win_Icon_3");

        public static Icon Express_Win_Icon_4 => GetIcon("Express_Win_Icon_4");

        public static Icon Express_Win_Icon_5 => GetIcon("Express_Win_Icon_5");

        public static Icon Express_Win_Icon_6 => GetIcon("Express_Win_Icon_6");

        /// <summary>
        /// With the resource name Express_Win_Icon_7, GetIcon asks for the manifest resource named
        /// Dorleren.Omt.Express.Properties.Express_Win_Icon_7.ico.
        /// </summary>
        public static Icon Express_Win_Icon_7 => GetIcon("Express_Win_Icon_7");

        /// <summary>
        /// Builds the manifest name from a fixed namespace prefix, the given name and the .ico
        /// extension. Manifest resource names are case-sensitive, so the name must match the
        /// embedded file's name exactly.
        /// </summary>
        private static Icon GetIcon(string name)
        {
            // The using block disposes the stream on return, after the Icon has been built from
            // it.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Dorleren.Omt.Express.Properties." + name + ".ico"))
            {
                // The Icon is created while the stream is still open, before the using block
                // disposes it.
                return new Icon(stream);
            }
        }

        /// <summary>
        /// Each read of a string property does a fresh ResourceManager lookup; no value is cached
        /// in this class.
        /// </summary>
        public static string AMicroSDCard
        {
            get
            {
                return ResourceManager.GetString("AMicroSDCard", resourceCulture);
            }
        }

        /// <summary>
        /// Title and description are separate keys, so each resolves and falls back to a parent
        /// culture on its own.
        /// </summary>
        public static string MusicPodTitle
        {
            get
            {
                return ResourceManager.GetString("MusicPodTitle", resourceCulture);
            }
        }

        public static string MusicPodDescription
        {
            get
            {
                return ResourceManager.GetString("MusicPodDescription", resourceCulture);
            }
        }

        public static string SoundPodTitle
        {
            get
            {
                return ResourceManager.GetString("SoundPodTitle", resourceCulture);
            }
        }

        public static string SoundPodDescription
        {
            get
            {
                return ResourceManager.GetString("SoundPodDescription", resourceCulture);
            }
        }

        public static string VirbEditPodTitle
        {
            get
            {
                return ResourceManager.GetString("VirbEditPodTitle", resourceCulture);
            }
        }

        public static string VirbEditPodDescription
        {
            get
            {
                return ResourceManager.GetString("VirbEditPodDescription", resourceCulture);
            }
        }

        public static string ConnectIqPodTitle
        {
            get
            {
                return ResourceManager.GetString("ConnectIqPodTitle", resourceCulture);
            }
        }

        public static string ConnectIqPodDescription
        {
            get
            {
                return ResourceManager.GetString("ConnectIqPodDescription", resourceCulture);
            }
        }

        public static string ConnectPodTitle
        {
            get
            {
                return ResourceManager.GetString("ConnectPodTitle", resourceCulture);
            }
        }

        public static string ConnectPodDescription
        {
            get
            {
                return ResourceManager.GetString("ConnectPodDescription", resourceCulture);
            }
        }

        /// <summary>
        /// When the requested culture lacks the key, ResourceManager falls back through parent
        /// cultures to the neutral resources. It returns null if the key is missing from all of
        /// them.
        /// </summary>
        public static string About
        {
            get
            {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }

        public static string AccountError
        {
            get
            {
                return ResourceManager.GetString("AccountError", resourceCulture);
            }
        }

        public static string AccountErrorCantCompleteRequest
        {
            get
            {
                return ResourceManager.GetString("AccountErrorCantCompleteRequest", resourceCulture);
            }
        }

        public static string ActionNotAvailable
        {
            get
            {
                return ResourceManager.GetString("ActionNotAvailable", resourceCulture);
            }
        }

        public static string ActivatingMaps
        {
            get
            {
                return ResourceManager.GetString("ActivatingMaps", resourceCulture);
            }
        }

        public static string ActiveSubscriptionErrorBody
        {
            get
            {
                return ResourceManager.GetString("ActiveSubscriptionErrorBody", resourceCulture);
            }
        }

        public static string ActivitySummary
        {
            get
            {
                return ResourceManager.GetString("ActivitySummary", resourceCulture);
            }
        }

        /// <summary>
        /// Returned exactly as stored; this getter formats nothing.
        /// </summary>
        public static string ActivityTrackerRadioFormatCurrent
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackerRadioFormatCurrent", resourceCulture);
            }
        }

        public static string ActivityTrackerRadioFormatNew
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackerRadioFormatNew", resourceCulture);
            }
        }

        public static string ActivityTrackingBody
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackingBody", resourceCulture);
            }
        }

        public static string ActivityTrackingHeader
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackingHeader", resourceCulture);
            }
        }

        public static string ActivityTrackingHybridBody
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackingHybridBody", resourceCulture);
            }
        }

        public static string ActivityTrackingHybridHeader
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackingHybridHeader", resourceCulture);
            }
        }

        public static string ActivityTrackingHybridMoreInfo
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackingHybridMoreInfo", resourceCulture);
            }
        }

        public static string ActivityTrackingMoreInfo
        {
            get
            {
                return ResourceManager.GetString("ActivityTrackingMoreInfo", resourceCulture);
            }
        }

        public static string Add
        {
            get
            {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        public static string AddADevice
        {
            get
            {
                return ResourceManager.GetString("AddADevice", resourceCulture);
            }
        }

        public static string AddChartFromSDCard
        {
            get
            {
                return ResourceManager.GetString("AddChartFromSDCard", resourceCulture);
            }
        }

        public static string AddVesselError
        {
            get
            {
                return ResourceManager.GetString("AddVesselError", resourceCulture);
            }
        }

        public static string Album
        {
            get
            {
                return ResourceManager.GetString("Album", resourceCulture);
            }
        }

        public static string Albums
        {
            get
            {
                return ResourceManager.GetString("Albums", resourceCulture);
            }
        }

        /// <summary>
        /// A separate key from Albums; nothing here lowers the case of Albums at run time.
        /// </summary>
        public static string AlbumsLowercase
        {
            get
            {
                return ResourceManager.GetString("AlbumsLowercase", resourceCulture);
            }
        }

        public static string AlreadyLinkedBody
        {
            get
            {
                return ResourceManager.GetString("AlreadyLinkedBody", resourceCulture);
            }
        }

        public static string AlreadyLinkedTitle
        {
            get
            {
                return ResourceManager.GetString("AlreadyLinkedTitle", resourceCulture);
            }
        }

        public static string AlreadyPurchased
        {
            get
            {
                return ResourceManager.GetString("AlreadyPurchased", resourceCulture);
            }
        }

        public static string AnSDCard
        {
            get
            {
                return ResourceManager.GetString("AnSDCard", resourceCulture);
            }
        }

        /// <summary>
        /// The getter returns the raw stored text; any combining of parts is left to the caller.
        /// </summary>
        public static string AndFormat
        {
            get
            {
                return ResourceManager.GetString("AndFormat", resourceCulture);
            }
        }

        public static string AnotherDorlerenApplicationRunningMessage
        {
            get
            {
                return ResourceManager.GetString("AnotherDorlerenApplicationRunningMessage", resourceCulture);
            }
        }

        public static string AnotherDorlerenApplicationRunningTitle
        {
            get
            {
                return ResourceManager.GetString("AnotherDorlerenApplicationRunningTitle", resourceCulture);
            }
        }

        public static string AntStickConnected
        {
            get
            {
                return ResourceManager.GetString("AntStickConnected", resourceCulture);
            }
        }

        public static string AntStickDisconnected
        {
            get
            {
                return ResourceManager.GetString("AntStickDisconnected", resourceCulture);
            }
        }

        public static string AntStickInUseBodyAntAgent
        {
            get
            {
                return ResourceManager.GetString("AntStickInUseBodyAntAgent", resourceCulture);
            }
        }

        public static string AntStickInUseBodyUnknownApp
        {
            get
            {
                return ResourceManager.GetString("AntStickInUseBodyUnknownApp", resourceCulture);
            }
        }

        public static string AntStickInUseBodyVector
        {
            get
            {
                return ResourceManager.GetString("AntStickInUseBodyVector", resourceCulture);
            }
        }

        public static string AntStickTimeoutBanner
        {
            get
            {
                return ResourceManager.GetString("AntStickTimeoutBanner", resourceCulture);
            }
        }

        public static string AntStickTryAgain
        {
            get
            {
                return ResourceManager.GetString("AntStickTryAgain", resourceCulture);
            }
        }

        public static string AnyChangesWillBeLost
        {
            get
            {
                return ResourceManager.GetString("AnyChangesWillBeLost", resourceCulture);
            }
        }

        public static string AoemCompleteInstallInstructionsPC
        {
            get
            {
                return ResourceManager.GetString("AoemCompleteInstallInstructionsPC", resourceCulture);
            }
        }

        public static string AppSettingDateEmptyError
        {
            get
            {
                return ResourceManager.GetString("AppSettingDateEmptyError", resourceCulture);
            }
        }

        public static string AppSettingMaxStringLengthError
        {
            get
            {
                return ResourceManager.GetString("AppSettingMaxStringLengthError", resourceCulture);
            }
        }

        public static string AppSettingNumericMaxRangeError
        {
            get
            {
                return ResourceManager.GetString("AppSettingNumericMaxRangeError", resourceCulture);
            }
        }

        public static string AppSettingNumericMinRangeError
        {
            get
            {
                return ResourceManager.GetString("AppSettingNumericMinRangeError", resourceCulture);
            }
        }

        public static string AppSettingNumericNotIntegerError
        {
            get
            {
                return ResourceManager.GetString("AppSettingNumericNotIntegerError", resourceCulture);
            }
        }

        public static string AppSettingNumericNotNumberError
        {
            get
            {
                return ResourceManager.GetString("AppSettingNumericNotNumberError", resourceCulture);
            }
        }

        public static string AppSettingNumericRangeError
        {
            get
            {
                return ResourceManager.GetString("AppSettingNumericRangeError", resourceCulture);
            }
        }

        public static string AppSettingsLoadErrorBody
        {
            get
            {
                return ResourceManager.GetString("AppSettingsLoadErrorBody", resourceCulture);
            }
        }

        public static string AppSettingsLoadErrorTitle
        {
            get
            {
                return ResourceManager.GetString("AppSettingsLoadErrorTitle", resourceCulture);
            }
        }

        public static string AppSettingsSaveErrorBody
        {
            get
            {
                return ResourceManager.GetString("AppSettingsSaveErrorBody", resourceCulture);
            }
        }

        public static string AppSettingsSaveErrorTitle
        {
            get
            {
                return ResourceManager.GetString("AppSettingsSaveErrorTitle", resourceCulture);
            }
        }

        public static string AppSettingsSaveErrorTooMuchData
        {
            get
            {
                return ResourceManager.GetString("AppSettingsSaveErrorTooMuchData", resourceCulture);
            }
        }

        public static string ApplicableToEdge
        {
            get
            {
                return ResourceManager.GetString("ApplicableToEdge", resourceCulture);
            }
        }

        /// <summary>
        /// Comes from the resource table in the current culture, not from assembly attributes.
        /// </summary>
        public static string ApplicationCopyright
        {
            get
            {
                return ResourceManager.GetString("ApplicationCopyright", resourceCulture);
            }
        }

        public static string ApplicationUpdateDialogBody
        {
            get
            {
                return ResourceManager.GetString("ApplicationUpdateDialogBody", resourceCulture);
            }
        }

        public static string ApplicationUpdateDialogTitle
        {
            get
            {
                return ResourceManager.GetString("ApplicationUpdateDialogTitle", resourceCulture);
            }
        }

        public static string ApplicationUpdateDontInstallNow
        {
            get
            {
                return ResourceManager.GetString("ApplicationUpdateDontInstallNow", resourceCulture);
            }
        }

        public static string ApplicationUpdateInstallNow
        {
            get
            {
                return ResourceManager.GetString("ApplicationUpdateInstallNow", resourceCulture);
            }
        }

        public static string ApplicationUpdateRequiredDialogBody
        {
            get
            {
                return ResourceManager.GetString("ApplicationUpdateRequiredDialogBody", resourceCulture);
            }
        }

        public static string ApplicationUpdateRequiredDialogTitle
        {
            get
            {
                return ResourceManager.GetString("ApplicationUpdateRequiredDialogTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Read from the resource table like any other string, not from the assembly's version
        /// metadata.
        /// </summary>
        public static string ApplicationVersion
        {
            get
            {
                return ResourceManager.GetString("ApplicationVersion", resourceCulture);
            }
        }

        public static string Applications
        {
            get
            {
                return ResourceManager.GetString("Applications", resourceCulture);
            }
        }

        public static string AreYouSure
        {
            get
            {
                return ResourceManager.GetString("AreYouSure", resourceCulture);
            }
        }

        public static string Artist
        {
            get
            {
                return ResourceManager.GetString("Artist", resourceCulture);
            }
        }

        public static string Artists
        {
            get
            {
                return ResourceManager.GetString("Artists", resourceCulture);
            }
        }

        public static string Audiobooks
        {
            get
            {
                return ResourceManager.GetString("Audiobooks", resourceCulture);
            }
        }

        public static string AutoBeam
        {
            get
            {
                return ResourceManager.GetString("AutoBeam", resourceCulture);
            }
        }

        public static string AutoDeceleration
        {
            get
            {
                return ResourceManager.GetString("AutoDeceleration", resourceCulture);
            }
        }

        public static string AutoIntensity
        {
            get
            {
                return ResourceManager.GetString("AutoIntensity", resourceCulture);
            }
        }

        public static string AutoOnOff
        {
            get
            {
                return ResourceManager.GetString("AutoOnOff", resourceCulture);
            }
        }

        public static string AutoTurnSignalCancel
        {
            get
            {
                return ResourceManager.GetString("AutoTurnSignalCancel", resourceCulture);
            }
        }

        public static string AutomatedSettings
        {
            get
            {
                return ResourceManager.GetString("AutomatedSettings", resourceCulture);
            }
        }

        public static string AviationDatabaseUpdatesMessage
        {
            get
            {
                return ResourceManager.GetString("AviationDatabaseUpdatesMessage", resourceCulture);
            }
        }

        public static string AviationDatabaseUpdatesTitle
        {
            get
            {
                return ResourceManager.GetString("AviationDatabaseUpdatesTitle", resourceCulture);
            }
        }

        public static string BackingUp
        {
            get
            {
                return ResourceManager.GetString("BackingUp", resourceCulture);
            }
        }

        public static string BatteriesAreLow
        {
            get
            {
                return ResourceManager.GetString("BatteriesAreLow", resourceCulture);
            }
        }

        public static string BatteriesAreLowSeeExpress
        {
            get
            {
                return ResourceManager.GetString("BatteriesAreLowSeeExpress", resourceCulture);
            }
        }

        public static string BubbleMessageSyncComplete
        {
            get
            {
                return ResourceManager.GetString("BubbleMessageSyncComplete", resourceCulture);
            }
        }

        public static string BubbleMessageSyncTitle
        {
            get
            {
                return ResourceManager.GetString("BubbleMessageSyncTitle", resourceCulture);
            }
        }

        public static string BuildingMaps
        {
            get
            {
                return ResourceManager.GetString("BuildingMaps", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up under the same culture as every other string, so it follows the Culture
        /// setting.
        /// </summary>
        public static string Bytes
        {
            get
            {
                return ResourceManager.GetString("Bytes", resourceCulture);
            }
        }

        public static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CancelMapUpdateBody
        {
            get
            {
                return ResourceManager.GetString("CancelMapUpdateBody", resourceCulture);
            }
        }

        public static string CancelMapUpdateTitle
        {
            get
            {
                return ResourceManager.GetString("CancelMapUpdateTitle", resourceCulture);
            }
        }

        public static string CancelUpdate
        {
            get
            {
                return ResourceManager.GetString("CancelUpdate", resourceCulture);
            }
        }

        public static string CanineConnectDescription
        {
            get
            {
                return ResourceManager.GetString("CanineConnectDescription", resourceCulture);
            }
        }

        public static string CannotInstallContent
        {
            get
            {
                return ResourceManager.GetString("CannotInstallContent", resourceCulture);
            }
        }

        public static string ChangeAccountsBody
        {
            get
            {
                return ResourceManager.GetString("ChangeAccountsBody", resourceCulture);
            }
        }

        public static string ChangeDriveLogPreferences
        {
            get
            {
                return ResourceManager.GetString("ChangeDriveLogPreferences", resourceCulture);
            }
        }

        public static string ChangeUploadPreferences
        {
            get
            {
                return ResourceManager.GetString("ChangeUploadPreferences", resourceCulture);
            }
        }

        public static string ChangesSaved
        {
            get
            {
                return ResourceManager.GetString("ChangesSaved", resourceCulture);
            }
        }

        public static string ChartDownloadDontRemoveCard
        {
            get
            {
                return ResourceManager.GetString("ChartDownloadDontRemoveCard", resourceCulture);
            }
        }

        public static string ChartReadyToDownload
        {
            get
            {
                return ResourceManager.GetString("ChartReadyToDownload", resourceCulture);
            }
        }

        public static string CheckingForUpdates
        {
            get
            {
                return ResourceManager.GetString("CheckingForUpdates", resourceCulture);
            }
        }

        public static string ChooseGolfCourseMessageMaps
        {
            get
            {
                return ResourceManager.GetString("ChooseGolfCourseMessageMaps", resourceCulture);
            }
        }

        public static string ChooseGolfCourseMessageSoftware
        {
            get
            {
                return ResourceManager.GetString("ChooseGolfCourseMessageSoftware", resourceCulture);
            }
        }

        public static string ChooseGolfCourseNotification
        {
            get
            {
                return ResourceManager.GetString("ChooseGolfCourseNotification", resourceCulture);
            }
        }

        public static string ClearCacheFailed
        {
            get
            {
                return ResourceManager.GetString("ClearCacheFailed", resourceCulture);
            }
        }

        public static string ClearCacheSuccess
        {
            get
            {
                return ResourceManager.GetString("ClearCacheSuccess", resourceCulture);
            }
        }

        public static string ClearCacheWarning
        {
            get
            {
                return ResourceManager.GetString("ClearCacheWarning", resourceCulture);
            }
        }

        public static string CloseButtonText
        {
            get
            {
                return ResourceManager.GetString("CloseButtonText", resourceCulture);
            }
        }

        public static string CompatibleMediaFiles
        {
            get
            {
                return ResourceManager.GetString("CompatibleMediaFiles", resourceCulture);
            }
        }

        public static string CompleteUpdateBanner
        {
            get
            {
                return ResourceManager.GetString("CompleteUpdateBanner", resourceCulture);
            }
        }

        public static string CompleteVariaUpdateBanner
        {
            get
            {
                return ResourceManager.GetString("CompleteVariaUpdateBanner", resourceCulture);
            }
        }

        public static string ConnectDataUpload
        {
            get
            {
                return ResourceManager.GetString("ConnectDataUpload", resourceCulture);
            }
        }

        public static string ConnectDataUploadBodyConsented
        {
            get
            {
                return ResourceManager.GetString("ConnectDataUploadBodyConsented", resourceCulture);
            }
        }

        public static string ConnectDataUploadBodyRevoked
        {
            get
            {
                return ResourceManager.GetString("ConnectDataUploadBodyRevoked", resourceCulture);
            }
        }

        public static string ConnectDataUploadBodyUnknown
        {
            get
            {
                return ResourceManager.GetString("ConnectDataUploadBodyUnknown", resourceCulture);
            }
        }

        public static string ConnectIqAppsCounter
        {
            get
            {
                return ResourceManager.GetString("ConnectIqAppsCounter", resourceCulture);
            }
        }

        public static string ConnectScaleSettings
        {
            get
            {
                return ResourceManager.GetString("ConnectScaleSettings", resourceCulture);
            }
        }

        public static string ConnectSettings
        {
            get
            {
                return ResourceManager.GetString("ConnectSettings", resourceCulture);
            }
        }

        public static string Connected
        {
            get
            {
                return ResourceManager.GetString("Connected", resourceCulture);
            }
        }

        public static string Connecting
        {
            get
            {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }

        public static string ConnectionTimeout
        {
            get
            {
                return ResourceManager.GetString("ConnectionTimeout", resourceCulture);
            }
        }

        public static string ContactCustomerCare
        {
            get
            {
                return ResourceManager.GetString("ContactCustomerCare", resourceCulture);
            }
        }

        public static string ContactCustomerCareButton
        {
            get
            {
                return ResourceManager.GetString("ContactCustomerCareButton", resourceCulture);
            }
        }

        public static string ContactCustomerCareForMoreInfo
        {
            get
            {
                return ResourceManager.GetString("ContactCustomerCareForMoreInfo", resourceCulture);
            }
        }

        public static string ContactUs
        {
            get
            {
                return ResourceManager.GetString("ContactUs", resourceCulture);
            }
        }

        public static string ContentIsNotCompatible
        {
            get
            {
                return ResourceManager.GetString("ContentIsNotCompatible", resourceCulture);
            }
        }

        /// <summary>
        /// A plain lookup; the key name and the property name are the same string.
        /// </summary>
        public static string Continue
        {
            get
            {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }

        public static string CopyingFiles
        {
            get
            {
                return ResourceManager.GetString("CopyingFiles", resourceCulture);
            }
        }

        public static string Course
        {
            get
            {
                return ResourceManager.GetString("Course", resourceCulture);
            }
        }

        public static string DashCamPlayerDescription
        {
            get
            {
                return ResourceManager.GetString("DashCamPlayerDescription", resourceCulture);
            }
        }

        public static string DataBeingDeletedBody
        {
            get
            {
                return ResourceManager.GetString("DataBeingDeletedBody", resourceCulture);
            }
        }

        public static string DataBeingDeletedTitle
        {
            get
            {
                return ResourceManager.GetString("DataBeingDeletedTitle", resourceCulture);
            }
        }

        public static string DataCollectionPopupLink
        {
            get
            {
                return ResourceManager.GetString("DataCollectionPopupLink", resourceCulture);
            }
        }

        public static string DataDeletedBanner
        {
            get
            {
                return ResourceManager.GetString("DataDeletedBanner", resourceCulture);
            }
        }

        public static string DataField
        {
            get
            {
                return ResourceManager.GetString("DataField", resourceCulture);
            }
        }

        public static string DataFields
        {
            get
            {
                return ResourceManager.GetString("DataFields", resourceCulture);
            }
        }

        public static string DefaultMapUpdateName
        {
            get
            {
                return ResourceManager.GetString("DefaultMapUpdateName", resourceCulture);
            }
        }

        public static string DeleteDataAndInstallUpdate
        {
            get
            {
                return ResourceManager.GetString("DeleteDataAndInstallUpdate", resourceCulture);
            }
        }

        public static string DeleteDataOnSdCard
        {
            get
            {
                return ResourceManager.GetString("DeleteDataOnSdCard", resourceCulture);
            }
        }

        public static string DeleteMyDataEmailBody
        {
            get
            {
                return ResourceManager.GetString("DeleteMyDataEmailBody", resourceCulture);
            }
        }

        public static string DeviceActionWaiting
        {
            get
            {
                return ResourceManager.GetString("DeviceActionWaiting", resourceCulture);
            }
        }

        public static string DeviceFound
        {
            get
            {
                return ResourceManager.GetString("DeviceFound", resourceCulture);
            }
        }

        public static string DeviceIsNowRegistered
        {
            get
            {
                return ResourceManager.GetString("DeviceIsNowRegistered", resourceCulture);
            }
        }

        public static string DeviceMissingReset
        {
            get
            {
                return ResourceManager.GetString("DeviceMissingReset", resourceCulture);
            }
        }

        public static string DeviceNameLastSync
        {
            get
            {
                return ResourceManager.GetString("DeviceNameLastSync", resourceCulture);
            }
        }

        public static string DeviceNotCompatible
        {
            get
            {
                return ResourceManager.GetString("DeviceNotCompatible", resourceCulture);
            }
        }

        public static string DeviceNotSupported
        {
            get
            {
                return ResourceManager.GetString("DeviceNotSupported", resourceCulture);
            }
        }

        public static string DeviceNotSupportedWebUpdater
        {
            get
            {
                return ResourceManager.GetString("DeviceNotSupportedWebUpdater", resourceCulture);
            }
        }

        public static string DeviceOrChartNotFoundBanner
        {
            get
            {
                return ResourceManager.GetString("DeviceOrChartNotFoundBanner", resourceCulture);
            }
        }

        public static string DeviceStorageSpaceRequiredBody
        {
            get
            {
                return ResourceManager.GetString("DeviceStorageSpaceRequiredBody", resourceCulture);
            }
        }

        public static string DeviceStorageSpaceRequiredTitle
        {
            get
            {
                return ResourceManager.GetString("DeviceStorageSpaceRequiredTitle", resourceCulture);
            }
        }

        public static string DeviceSubscriptionAlreadyExistsHeading
        {
            get
            {
                return ResourceManager.GetString("DeviceSubscriptionAlreadyExistsHeading", resourceCulture);
            }
        }

        public static string DeviceSubscriptionExistsMessage
        {
            get
            {
                return ResourceManager.GetString("DeviceSubscriptionExistsMessage", resourceCulture);
            }
        }

        public static string Devices
        {
            get
            {
                return ResourceManager.GetString("Devices", resourceCulture);
            }
        }

        public static string DevicesFound
        {
            get
            {
                return ResourceManager.GetString("DevicesFound", resourceCulture);
            }
        }

        public static string DoNotReplace
        {
            get
            {
                return ResourceManager.GetString("DoNotReplace", resourceCulture);
            }
        }

        public static string DoThisLater
        {
            get
            {
                return ResourceManager.GetString("DoThisLater", resourceCulture);
            }
        }

        public static string DontQuit
        {
            get
            {
                return ResourceManager.GetString("DontQuit", resourceCulture);
            }
        }

        public static string DontSave
        {
            get
            {
                return ResourceManager.GetString("DontSave", resourceCulture);
            }
        }

        public static string DorlerenDeviceUploadDescription
        {
            get
            {
                return ResourceManager.GetString("DorlerenDeviceUploadDescription", resourceCulture);
            }
        }

        public static string DorlerenDeviceUploadTitle
        {
            get
            {
                return ResourceManager.GetString("DorlerenDeviceUploadTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Localized like every other entry; any culture's table can hold its own value for this
        /// key.
        /// </summary>
        public static string DorlerenExpress
        {
            get
            {
                return ResourceManager.GetString("DorlerenExpress", resourceCulture);
            }
        }

        public static string DorlerenProductSupport
        {
            get
            {
                return ResourceManager.GetString("DorlerenProductSupport", resourceCulture);
            }
        }

        public static string Download
        {
            get
            {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }

        public static string DownloadChartHeader
        {
            get
            {
                return ResourceManager.GetString("DownloadChartHeader", resourceCulture);
            }
        }

        public static string DownloadComplete
        {
            get
            {
                return ResourceManager.GetString("DownloadComplete", resourceCulture);
            }
        }

        public static string DownloadLater
        {
            get
            {
                return ResourceManager.GetString("DownloadLater", resourceCulture);
            }
        }

        public static string DownloadNow
        {
            get
            {
                return ResourceManager.GetString("DownloadNow", resourceCulture);
            }
        }

        public static string DownloadSubscriptionMessage1
        {
            get
            {
                return ResourceManager.GetString("DownloadSubscriptionMessage1", resourceCulture);
            }
        }

        public static string DownloadSubscriptionMessage2
        {
            get
            {
                return ResourceManager.GetString("DownloadSubscriptionMessage2", resourceCulture);
            }
        }

        public static string DownloadTo
        {
            get
            {
                return ResourceManager.GetString("DownloadTo", resourceCulture);
            }
        }

        public static string Downloading
        {
            get
            {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }

        public static string DownloadingFiles
        {
            get
            {
                return ResourceManager.GetString("DownloadingFiles", resourceCulture);
            }
        }

        public static string DownloadingMaps
        {
            get
            {
                return ResourceManager.GetString("DownloadingMaps", resourceCulture);
            }
        }

        public static string DownloadingSoftware
        {
            get
            {
                return ResourceManager.GetString("DownloadingSoftware", resourceCulture);
            }
        }

        public static string DriveLog
        {
            get
            {
                return ResourceManager.GetString("DriveLog", resourceCulture);
            }
        }

        public static string DriveLogBodyConsented
        {
            get
            {
                return ResourceManager.GetString("DriveLogBodyConsented", resourceCulture);
            }
        }

        public static string DriveLogBodyRevoked
        {
            get
            {
                return ResourceManager.GetString("DriveLogBodyRevoked", resourceCulture);
            }
        }

        public static string DriveNuviAndAutomotive
        {
            get
            {
                return ResourceManager.GetString("DriveNuviAndAutomotive", resourceCulture);
            }
        }

        public static string DuplicateCountSelected
        {
            get
            {
                return ResourceManager.GetString("DuplicateCountSelected", resourceCulture);
            }
        }

        public static string DuplicatePlaylistErrorHeader
        {
            get
            {
                return ResourceManager.GetString("DuplicatePlaylistErrorHeader", resourceCulture);
            }
        }

        public static string DuplicatePlaylistErrorMessage
        {
            get
            {
                return ResourceManager.GetString("DuplicatePlaylistErrorMessage", resourceCulture);
            }
        }

        public static string EdgeSeries
        {
            get
            {
                return ResourceManager.GetString("EdgeSeries", resourceCulture);
            }
        }

        public static string EditName
        {
            get
            {
                return ResourceManager.GetString("EditName", resourceCulture);
            }
        }

        public static string EditNickname
        {
            get
            {
                return ResourceManager.GetString("EditNickname", resourceCulture);
            }
        }

        public static string EditSettingsReplugDevice
        {
            get
            {
                return ResourceManager.GetString("EditSettingsReplugDevice", resourceCulture);
            }
        }

        public static string EditVesselName
        {
            get
            {
                return ResourceManager.GetString("EditVesselName", resourceCulture);
            }
        }

        public static string EmptyDeviceMediaMessage
        {
            get
            {
                return ResourceManager.GetString("EmptyDeviceMediaMessage", resourceCulture);
            }
        }

        public static string EmptyLocalMediaMessage
        {
            get
            {
                return ResourceManager.GetString("EmptyLocalMediaMessage", resourceCulture);
            }
        }

        public static string EnablePairingMode
        {
            get
            {
                return ResourceManager.GetString("EnablePairingMode", resourceCulture);
            }
        }

        public static string EnablingPairingMode
        {
            get
            {
                return ResourceManager.GetString("EnablingPairingMode", resourceCulture);
            }
        }

        public static string EnvironmentWarning
        {
            get
            {
                return ResourceManager.GetString("EnvironmentWarning", resourceCulture);
            }
        }

        /// <summary>
        /// A distinct key from any capitalized form; no run-time case change is applied.
        /// </summary>
        public static string EpisodesLowercase
        {
            get
            {
                return ResourceManager.GetString("EpisodesLowercase", resourceCulture);
            }
        }

        public static string Error
        {
            get
            {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        /// <summary>
        /// The ErrorCode entries are independent keys, and each resolves on its own through the
        /// fallback chain.
        /// </summary>
        public static string ErrorCodeExceedsSizeLimit
        {
            get
            {
                return ResourceManager.GetString("ErrorCodeExceedsSizeLimit", resourceCulture);
            }
        }

        public static string ErrorCodeForbidden
        {
            get
            {
                return ResourceManager.GetString("ErrorCodeForbidden", resourceCulture);
            }
        }

        public static string ErrorCodeInvalidFile
        {
            get
            {
                return ResourceManager.GetString("ErrorCodeInvalidFile", resourceCulture);
            }
        }

        public static string ErrorCodeUnauthorized
        {
            get
            {
                return ResourceManager.GetString("ErrorCodeUnauthorized", resourceCulture);
            }
        }

        public static string ErrorCodeUnsupportedFile
        {
            get
            {
                return ResourceManager.GetString("ErrorCodeUnsupportedFile", resourceCulture);
            }
        }

        public static string ErrorCommunicatingWithServer
        {
            get
            {
                return ResourceManager.GetString("ErrorCommunicatingWithServer", resourceCulture);
            }
        }

        public static string ErrorConnectingToServers
        {
            get
            {
                return ResourceManager.GetString("ErrorConnectingToServers", resourceCulture);
            }
        }

        public static string ErrorDownloadingChart
        {
            get
            {
                return ResourceManager.GetString("ErrorDownloadingChart", resourceCulture);
            }
        }

        public static string ErrorNotCompatible
        {
            get
            {
                return ResourceManager.GetString("ErrorNotCompatible", resourceCulture);
            }
        }

        public static string ErrorSavingChanges
        {
            get
            {
                return ResourceManager.GetString("ErrorSavingChanges", resourceCulture);
            }
        }

        public static string ErrorSendingFiles
        {
            get
            {
                return ResourceManager.GetString("ErrorSendingFiles", resourceCulture);
            }
        }

        public static string ErrorServerBusy
        {
            get
            {
                return ResourceManager.GetString("ErrorServerBusy", resourceCulture);
            }
        }

        public static string ErrorTransferError
        {
            get
            {
                return ResourceManager.GetString("ErrorTransferError", resourceCulture);
            }
        }

        public static string ErrorTransferringFavorites
        {
            get
            {
                return ResourceManager.GetString("ErrorTransferringFavorites", resourceCulture);
            }
        }

        public static string ErrorUnableToSignIn
        {
            get
            {
                return ResourceManager.GetString("ErrorUnableToSignIn", resourceCulture);
            }
        }

        public static string Exit
        {
            get
            {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }

        public static string ExitWithoutApplying
        {
            get
            {
                return ResourceManager.GetString("ExitWithoutApplying", resourceCulture);
            }
        }

        public static string Expired
        {
            get
            {
                return ResourceManager.GetString("Expired", resourceCulture);
            }
        }

        public static string ExpiresWithDate
        {
            get
            {
                return ResourceManager.GetString("ExpiresWithDate", resourceCulture);
            }
        }

        public static string ExpressUpdateAvailable
        {
            get
            {
                return ResourceManager.GetString("ExpressUpdateAvailable", resourceCulture);
            }
        }

        public static string FAQTitle
        {
            get
            {
                return ResourceManager.GetString("FAQTitle", resourceCulture);
            }
        }

        public static string FactoryReset
        {
            get
            {
                return ResourceManager.GetString("FactoryReset", resourceCulture);
            }
        }

        public static string FactoryResetFailedRetry
        {
            get
            {
                return ResourceManager.GetString("FactoryResetFailedRetry", resourceCulture);
            }
        }

        public static string FactoryResetPedalConfirm
        {
            get
            {
                return ResourceManager.GetString("FactoryResetPedalConfirm", resourceCulture);
            }
        }

        public static string FactoryResetPedalInProgress
        {
            get
            {
                return ResourceManager.GetString("FactoryResetPedalInProgress", resourceCulture);
            }
        }

        public static string FactoryResettingDevice
        {
            get
            {
                return ResourceManager.GetString("FactoryResettingDevice", resourceCulture);
            }
        }

        public static string Failed
        {
            get
            {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }

        public static string FailedHubItemLoadBanner
        {
            get
            {
                return ResourceManager.GetString("FailedHubItemLoadBanner", resourceCulture);
            }
        }

        public static string FailedToEndExpressBody
        {
            get
            {
                return ResourceManager.GetString("FailedToEndExpressBody", resourceCulture);
            }
        }

        public static string FailedToEndExpressTitle
        {
            get
            {
                return ResourceManager.GetString("FailedToEndExpressTitle", resourceCulture);
            }
        }

        public static string FailedToRedeem
        {
            get
            {
                return ResourceManager.GetString("FailedToRedeem", resourceCulture);
            }
        }

        public static string FeatureNotAvailable
        {
            get
            {
                return ResourceManager.GetString("FeatureNotAvailable", resourceCulture);
            }
        }

        public static string FenixApproachAndOutdoor
        {
            get
            {
                return ResourceManager.GetString("FenixApproachAndOutdoor", resourceCulture);
            }
        }

        public static string FileWithNameExists
        {
            get
            {
                return ResourceManager.GetString("FileWithNameExists", resourceCulture);
            }
        }

        public static string FilesCouldNotBeSentToDevice
        {
            get
            {
                return ResourceManager.GetString("FilesCouldNotBeSentToDevice", resourceCulture);
            }
        }

        public static string FilesCouldNotBeSentToDeviceStorageLimit
        {
            get
            {
                return ResourceManager.GetString("FilesCouldNotBeSentToDeviceStorageLimit", resourceCulture);
            }
        }

        public static string FinalizingMessage
        {
            get
            {
                return ResourceManager.GetString("FinalizingMessage", resourceCulture);
            }
        }

        public static string FirmwareUpdate
        {
            get
            {
                return ResourceManager.GetString("FirmwareUpdate", resourceCulture);
            }
        }

        public static string Flash
        {
            get
            {
                return ResourceManager.GetString("Flash", resourceCulture);
            }
        }

        public static string FleetRunningMessage
        {
            get
            {
                return ResourceManager.GetString("FleetRunningMessage", resourceCulture);
            }
        }

        public static string FleetRunningTitle
        {
            get
            {
                return ResourceManager.GetString("FleetRunningTitle", resourceCulture);
            }
        }

        public static string FlyDorlerenDescription
        {
            get
            {
                return ResourceManager.GetString("FlyDorlerenDescription", resourceCulture);
            }
        }

        public static string FlyDorlerenTitle
        {
            get
            {
                return ResourceManager.GetString("FlyDorlerenTitle", resourceCulture);
            }
        }

        public static string ForerunnerSeries
        {
            get
            {
                return ResourceManager.GetString("ForerunnerSeries", resourceCulture);
            }
        }

        public static string FreeAvailable
        {
            get
            {
                return ResourceManager.GetString("FreeAvailable", resourceCulture);
            }
        }

        /// <summary>
        /// Taken from this resource table, not from the culture's DateTimeFormat day names.
        /// </summary>
        public static string Friday
        {
            get
            {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }

        public static string GarageTitle
        {
            get
            {
                return ResourceManager.GetString("GarageTitle", resourceCulture);
            }
        }

        public static string GenericErrorMessage
        {
            get
            {
                return ResourceManager.GetString("GenericErrorMessage", resourceCulture);
            }
        }

        public static string GenericErrorTitle
        {
            get
            {
                return ResourceManager.GetString("GenericErrorTitle", resourceCulture);
            }
        }

        public static string GenericManifestFailureHeader
        {
            get
            {
                return ResourceManager.GetString("GenericManifestFailureHeader", resourceCulture);
            }
        }

        public static string Genre
        {
            get
            {
                return ResourceManager.GetString("Genre", resourceCulture);
            }
        }

        public static string Genres
        {
            get
            {
                return ResourceManager.GetString("Genres", resourceCulture);
            }
        }

        /// <summary>
        /// The order of properties has no effect on lookups; each property resolves only its own
        /// key.
        /// </summary>
        public static string VideoBody
        {
            get
            {
                return ResourceManager.GetString("VideoBody", resourceCulture);
            }
        }

        public static string Disabled
        {
            get
            {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }

        /// <summary>
        /// Same as the other pod pairs: the title and the description below are looked up
        /// independently.
        /// </summary>
        public static string ShopPodTitle
        {
            get
            {
                return ResourceManager.GetString("ShopPodTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Same lookup pattern as every string property above, with ShopPodDescription as the key.
        /// </summary>
        public static string ShopPodDescription
        {
            get
            {
                return ResourceManager.GetString("ShopPodDescription", resourceCulture);
            }
        }
    }
}

namespace Dorleren.Omt.Express.Properties {
    
    
    public partial class Resources {
        
        public static string InterrogatorMemoryCardHeader {
            get {
                return ResourceManager.GetString("InterrogatorMemoryCardHeader", resourceCulture);
            }
        }
        
        public static string InterrogatorMicroSDBody {
            get {
                return ResourceManager.GetString("InterrogatorMicroSDBody", resourceCulture);
            }
        }
        
        public static string InterrogatorNoOptionsHeader {
            get {
                return ResourceManager.GetString("InterrogatorNoOptionsHeader", resourceCulture);
            }
        }
        
        public static string InterrogatorNoOptionsHeaderSoftware {
            get {
                return ResourceManager.GetString("InterrogatorNoOptionsHeaderSoftware", resourceCulture);
            }
        }
        
        public static string InterrogatorNotEnoughSpaceOnComputerBody {
            get {
                return ResourceManager.GetString("InterrogatorNotEnoughSpaceOnComputerBody", resourceCulture);
            }
        }
        
        public static string InterrogatorNotEnoughSpaceOnComputerHeader {
            get {
                return ResourceManager.GetString("InterrogatorNotEnoughSpaceOnComputerHeader", resourceCulture);
            }
        }
        
        public static string InterrogatorOptionsHeader {
            get {
                return ResourceManager.GetString("InterrogatorOptionsHeader", resourceCulture);
            }
        }
        
        public static string InterrogatorRegionBody {
            get {
                return ResourceManager.GetString("InterrogatorRegionBody", resourceCulture);
            }
        }
        
        public static string InterrogatorRegionHeader {
            get {
                return ResourceManager.GetString("InterrogatorRegionHeader", resourceCulture);
            }
        }
        
        public static string InterrogatorSDBody {
            get {
                return ResourceManager.GetString("InterrogatorSDBody", resourceCulture);
            }
        }
        
        public static string InterrogatorSDHeader {
            get {
                return ResourceManager.GetString("InterrogatorSDHeader", resourceCulture);
            }
        }
        
        public static string InvalidChart {
            get {
                return ResourceManager.GetString("InvalidChart", resourceCulture);
            }
        }
        
        public static string InvalidCode {
            get {
                return ResourceManager.GetString("InvalidCode", resourceCulture);
            }
        }
        
        public static string InvalidDateError {
            get {
                return ResourceManager.GetString("InvalidDateError", resourceCulture);
            }
        }
        
        public static string InvalidDiscountCode {
            get {
                return ResourceManager.GetString("InvalidDiscountCode", resourceCulture);
            }
        }
        
        public static string InvalidPasswordError {
            get {
                return ResourceManager.GetString("InvalidPasswordError", resourceCulture);
            }
        }
        
        public static string IqAppLimitBody1 {
            get {
                return ResourceManager.GetString("IqAppLimitBody1", resourceCulture);
            }
        }
        
        public static string IqAppLimitBody2 {
            get {
                return ResourceManager.GetString("IqAppLimitBody2", resourceCulture);
            }
        }
        
        public static string IqAppLimitReached {
            get {
                return ResourceManager.GetString("IqAppLimitReached", resourceCulture);
            }
        }
        
        public static string IQApps {
            get {
                return ResourceManager.GetString("IQApps", resourceCulture);
            }
        }
        
        public static string IqPermissionAnt {
            get {
                return ResourceManager.GetString("IqPermissionAnt", resourceCulture);
            }
        }
        
        public static string IqPermissionBackground {
            get {
                return ResourceManager.GetString("IqPermissionBackground", resourceCulture);
            }
        }
        
        public static string IqPermissionBluetoothLowEnergy {
            get {
                return ResourceManager.GetString("IqPermissionBluetoothLowEnergy", resourceCulture);
            }
        }
        
        public static string IqPermissionBody {
            get {
                return ResourceManager.GetString("IqPermissionBody", resourceCulture);
            }
        }
        
        public static string IqPermissionBody1 {
            get {
                return ResourceManager.GetString("IqPermissionBody1", resourceCulture);
            }
        }
        
        public static string IqPermissionBody2 {
            get {
                return ResourceManager.GetString("IqPermissionBody2", resourceCulture);
            }
        }
        
        public static string IqPermissionComplicationPublisher {
            get {
                return ResourceManager.GetString("IqPermissionComplicationPublisher", resourceCulture);
            }
        }
        
        public static string IqPermissionComplicationSubscriber {
            get {
                return ResourceManager.GetString("IqPermissionComplicationSubscriber", resourceCulture);
            }
        }
        
        public static string IqPermissionConnect {
            get {
                return ResourceManager.GetString("IqPermissionConnect", resourceCulture);
            }
        }
        
        public static string IqPermissionDataFieldAlert {
            get {
                return ResourceManager.GetString("IqPermissionDataFieldAlert", resourceCulture);
            }
        }
        
        public static string IqPermissionFit {
            get {
                return ResourceManager.GetString("IqPermissionFit", resourceCulture);
            }
        }
        
        public static string IqPermissionFitContributor {
            get {
                return ResourceManager.GetString("IqPermissionFitContributor", resourceCulture);
            }
        }
        
        public static string IqPermissionGPS {
            get {
                return ResourceManager.GetString("IqPermissionGPS", resourceCulture);
            }
        }
        
        public static string IqPermissionNet {
            get {
                return ResourceManager.GetString("IqPermissionNet", resourceCulture);
            }
        }
        
        public static string IqPermissionNotifications {
            get {
                return ResourceManager.GetString("IqPermissionNotifications", resourceCulture);
            }
        }
        
        public static string IqPermissionPersistedContent {
            get {
                return ResourceManager.GetString("IqPermissionPersistedContent", resourceCulture);
            }
        }
        
        public static string IqPermissionPersistedLocations {
            get {
                return ResourceManager.GetString("IqPermissionPersistedLocations", resourceCulture);
            }
        }
        
        public static string IqPermissionPushNotification {
            get {
                return ResourceManager.GetString("IqPermissionPushNotification", resourceCulture);
            }
        }
        
        public static string IqPermissionSensor {
            get {
                return ResourceManager.GetString("IqPermissionSensor", resourceCulture);
            }
        }
        
        public static string IqPermissionSensorHistory {
            get {
                return ResourceManager.GetString("IqPermissionSensorHistory", resourceCulture);
            }
        }
        
        public static string IqPermissionSensorLogging {
            get {
                return ResourceManager.GetString("IqPermissionSensorLogging", resourceCulture);
            }
        }
        
        public static string IqPermissionSteps {
            get {
                return ResourceManager.GetString("IqPermissionSteps", resourceCulture);
            }
        }
        
        public static string IqSlotLimitReachedManage {
            get {
                return ResourceManager.GetString("IqSlotLimitReachedManage", resourceCulture);
            }
        }
        
        public static string IqSpaceLimitReachedManage {
            get {
                return ResourceManager.GetString("IqSpaceLimitReachedManage", resourceCulture);
            }
        }
        
        public static string IqStorageLimitBody1 {
            get {
                return ResourceManager.GetString("IqStorageLimitBody1", resourceCulture);
            }
        }
        
        public static string IqStorageLimitBody2 {
            get {
                return ResourceManager.GetString("IqStorageLimitBody2", resourceCulture);
            }
        }
        
        public static string IqStorageLimitReached {
            get {
                return ResourceManager.GetString("IqStorageLimitReached", resourceCulture);
            }
        }
        
        public static string IqStorageLimitUpdateBody1 {
            get {
                return ResourceManager.GetString("IqStorageLimitUpdateBody1", resourceCulture);
            }
        }
        
        public static string IqStorageLimitUpdateBody2 {
            get {
                return ResourceManager.GetString("IqStorageLimitUpdateBody2", resourceCulture);
            }
        }
        
        public static string ItemAvailable {
            get {
                return ResourceManager.GetString("ItemAvailable", resourceCulture);
            }
        }
        
        public static string ItemsAvailable {
            get {
                return ResourceManager.GetString("ItemsAvailable", resourceCulture);
            }
        }
        
        public static string ItemsReadyToInstall {
            get {
                return ResourceManager.GetString("ItemsReadyToInstall", resourceCulture);
            }
        }
        
        public static string ItunesLibraryTitle {
            get {
                return ResourceManager.GetString("ItunesLibraryTitle", resourceCulture);
            }
        }
        
        public static string ItunesStep1 {
            get {
                return ResourceManager.GetString("ItunesStep1", resourceCulture);
            }
        }
        
        public static string ItunesStep2 {
            get {
                return ResourceManager.GetString("ItunesStep2", resourceCulture);
            }
        }
        
        public static string ItunesStep3 {
            get {
                return ResourceManager.GetString("ItunesStep3", resourceCulture);
            }
        }
        
        public static string ItunesStep4 {
            get {
                return ResourceManager.GetString("ItunesStep4", resourceCulture);
            }
        }
        
        public static string ItunesTryAgain {
            get {
                return ResourceManager.GetString("ItunesTryAgain", resourceCulture);
            }
        }
        
        public static string January {
            get {
                return ResourceManager.GetString("January", resourceCulture);
            }
        }
        
        public static string July {
            get {
                return ResourceManager.GetString("July", resourceCulture);
            }
        }
        
        public static string June {
            get {
                return ResourceManager.GetString("June", resourceCulture);
            }
        }

        public static string JustNow {
            get {
                return ResourceManager.GetString("JustNow", resourceCulture);
            }
        }
        
        public static string KBpersecond {
            get {
                return ResourceManager.GetString("KBpersecond", resourceCulture);
            }
        }
        
        public static string KeepInConnect {
            get {
                return ResourceManager.GetString("KeepInConnect", resourceCulture);
            }
        }
        
        public static string KeepOnMyDevice {
            get {
                return ResourceManager.GetString("KeepOnMyDevice", resourceCulture);
            }
        }
        
        public static string KeepOnRemovableStorage {
            get {
                return ResourceManager.GetString("KeepOnRemovableStorage", resourceCulture);
            }
        }
        
        public static string ZalnodorSDSpaceErrorLink {
            get {
                return ResourceManager.GetString("ZalnodorSDSpaceErrorLink", resourceCulture);
            }
        }
        
        public static string ZalnodorSDSpaceErrorMessage {
            get {
                return ResourceManager.GetString("ZalnodorSDSpaceErrorMessage", resourceCulture);
            }
        }
        
        public static string ZalnodorWarning {
            get {
                return ResourceManager.GetString("ZalnodorWarning", resourceCulture);
            }
        }
        
        public static string ZalnodorWarningNote {
            get {
                return ResourceManager.GetString("ZalnodorWarningNote", resourceCulture);
            }
        }
        
        public static string Kilobyte {
            get {
                return ResourceManager.GetString("Kilobyte", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string LastBackup {
            get {
                return ResourceManager.GetString("LastBackup", resourceCulture);
            }
        }
        
        public static string LastChecked {
            get {
                return ResourceManager.GetString("LastChecked", resourceCulture);
            }
        }
        
        public static string LastDownloaded {
            get {
                return ResourceManager.GetString("LastDownloaded", resourceCulture);
            }
        }
        
        public static string LastStepNotification {
            get {
                return ResourceManager.GetString("LastStepNotification", resourceCulture);
            }
        }
        
        public static string LastSync {
            get {
                return ResourceManager.GetString("LastSync", resourceCulture);
            }
        }
        
        public static string LastSyncLabel {
            get {
                return ResourceManager.GetString("LastSyncLabel", resourceCulture);
            }
        }
        
        public static string LatestStepWellnessData {
            get {
                return ResourceManager.GetString("LatestStepWellnessData", resourceCulture);
            }
        }
        
        public static string LatestVersion {
            get {
                return ResourceManager.GetString("LatestVersion", resourceCulture);
            }
        }
        
        public static string LaunchBaseCamp {
            get {
                return ResourceManager.GetString("LaunchBaseCamp", resourceCulture);
            }
        }
        
        public static string LearnAboutBaseCamp {
            get {
                return ResourceManager.GetString("LearnAboutBaseCamp", resourceCulture);
            }
        }
        
        public static string LearnAboutOneChartTitle {
            get {
                return ResourceManager.GetString("LearnAboutOneChartTitle", resourceCulture);
            }
        }
        
        public static string LearnHow {
            get {
                return ResourceManager.GetString("LearnHow", resourceCulture);
            }
        }
        
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        public static string LearnMoreFromDorlerenSupport {
            get {
                return ResourceManager.GetString("LearnMoreFromDorlerenSupport", resourceCulture);
            }
        }
        
        public static string Leave {
            get {
                return ResourceManager.GetString("Leave", resourceCulture);
            }
        }
        
        public static string LeavePageCancel {
            get {
                return ResourceManager.GetString("LeavePageCancel", resourceCulture);
            }
        }
        
        public static string LeavePageConfirm {
            get {
                return ResourceManager.GetString("LeavePageConfirm", resourceCulture);
            }
        }
        
        public static string LeavePageDuringUpdates {
            get {
                return ResourceManager.GetString("LeavePageDuringUpdates", resourceCulture);
            }
        }
        
        public static string LeavePageTitle {
            get {
                return ResourceManager.GetString("LeavePageTitle", resourceCulture);
            }
        }
        
        public static string LeaveWithoutRemoving {
            get {
                return ResourceManager.GetString("LeaveWithoutRemoving", resourceCulture);
            }
        }
        
        public static string LeaveWithoutSending {
            get {
                return ResourceManager.GetString("LeaveWithoutSending", resourceCulture);
            }
        }
        
        public static string Legal {
            get {
                return ResourceManager.GetString("Legal", resourceCulture);
            }
        }
        
        public static string LicenseAgreements {
            get {
                return ResourceManager.GetString("LicenseAgreements", resourceCulture);
            }
        }
        
        public static string LifetimeTermsAndConditions {
            get {
                return ResourceManager.GetString("LifetimeTermsAndConditions", resourceCulture);
            }
        }
        
        public static string LoadingDeviceInfo {
            get {
                return ResourceManager.GetString("LoadingDeviceInfo", resourceCulture);
            }
        }
        
        public static string LoadingDevices {
            get {
                return ResourceManager.GetString("LoadingDevices", resourceCulture);
            }
        }
        
        public static string LoadingMusic {
            get {
                return ResourceManager.GetString("LoadingMusic", resourceCulture);
            }
        }
        
        public static string LoadingMusicShort {
            get {
                return ResourceManager.GetString("LoadingMusicShort", resourceCulture);
            }
        }
        
        public static string LoadingVehiclesVoices {
            get {
                return ResourceManager.GetString("LoadingVehiclesVoices", resourceCulture);
            }
        }
        
        public static string Locations {
            get {
                return ResourceManager.GetString("Locations", resourceCulture);
            }
        }
        
        public static string LockedDeviceBanner {
            get {
                return ResourceManager.GetString("LockedDeviceBanner", resourceCulture);
            }
        }
        
        public static string LockedDeviceTitle {
            get {
                return ResourceManager.GetString("LockedDeviceTitle", resourceCulture);
            }
        }
        
        public static string LockedKnownDeviceBanner {
            get {
                return ResourceManager.GetString("LockedKnownDeviceBanner", resourceCulture);
            }
        }
        
        public static string LockedUnknownDeviceBanner {
            get {
                return ResourceManager.GetString("LockedUnknownDeviceBanner", resourceCulture);
            }
        }
        
        public static string LowIntensity {
            get {
                return ResourceManager.GetString("LowIntensity", resourceCulture);
            }
        }
        
        public static string LteNeedCredentialsBody {
            get {
                return ResourceManager.GetString("LteNeedCredentialsBody", resourceCulture);
            }
        }
        
        public static string LteNeedCredentialsHeader {
            get {
                return ResourceManager.GetString("LteNeedCredentialsHeader", resourceCulture);
            }
        }
        
        public static string ManageApps {
            get {
                return ResourceManager.GetString("ManageApps", resourceCulture);
            }
        }
        
        public static string ManageAppsTitle {
            get {
                return ResourceManager.GetString("ManageAppsTitle", resourceCulture);
            }
        }
        
        public static string ManageDeviceDescription {
            get {
                return ResourceManager.GetString("ManageDeviceDescription", resourceCulture);
            }
        }
        
        public static string ManageDeviceDescriptionApps {
            get {
                return ResourceManager.GetString("ManageDeviceDescriptionApps", resourceCulture);
            }
        }
        
        public static string ManageDeviceDescriptionMaps {
            get {
                return ResourceManager.GetString("ManageDeviceDescriptionMaps", resourceCulture);
            }
        }
        
        public static string ManageDeviceTitle {
            get {
                return ResourceManager.GetString("ManageDeviceTitle", resourceCulture);
            }
        }
        
        public static string ManageMusic {
            get {
                return ResourceManager.GetString("ManageMusic", resourceCulture);
            }
        }
        
        public static string ManageMusicBody {
            get {
                return ResourceManager.GetString("ManageMusicBody", resourceCulture);
            }
        }
        
        public static string ManagePersonalData {
            get {
                return ResourceManager.GetString("ManagePersonalData", resourceCulture);
            }
        }
        
        public static string ManagingStorageSpace {
            get {
                return ResourceManager.GetString("ManagingStorageSpace", resourceCulture);
            }
        }
        
        public static string ManagingStorageSpaceBody {
            get {
                return ResourceManager.GetString("ManagingStorageSpaceBody", resourceCulture);
            }
        }
        
        public static string ManagingStorageSpaceTip1 {
            get {
                return ResourceManager.GetString("ManagingStorageSpaceTip1", resourceCulture);
            }
        }
        
        public static string ManagingStorageSpaceTip2 {
            get {
                return ResourceManager.GetString("ManagingStorageSpaceTip2", resourceCulture);
            }
        }
        
        public static string ManagingStorageSpaceTip3 {
            get {
                return ResourceManager.GetString("ManagingStorageSpaceTip3", resourceCulture);
            }
        }
        
        public static string ManagingYourMusicInExpress {
            get {
                return ResourceManager.GetString("ManagingYourMusicInExpress", resourceCulture);
            }
        }
        
        public static string ManifestSourceUrlFailure {
            get {
                return ResourceManager.GetString("ManifestSourceUrlFailure", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string ManualsBikeMountInstructions {
            get {
                return ResourceManager.GetString("ManualsBikeMountInstructions", resourceCulture);
            }
        }
        
        public static string ManualsDeclarationOfConformity {
            get {
                return ResourceManager.GetString("ManualsDeclarationOfConformity", resourceCulture);
            }
        }
        
        public static string ManualSettings {
            get {
                return ResourceManager.GetString("ManualSettings", resourceCulture);
            }
        }
        
        public static string ManualsEULA {
            get {
                return ResourceManager.GetString("ManualsEULA", resourceCulture);
            }
        }
        
        public static string ManualsImportantSafetyInfo {
            get {
                return ResourceManager.GetString("ManualsImportantSafetyInfo", resourceCulture);
            }
        }
        
        public static string ManualsInstructions {
            get {
                return ResourceManager.GetString("ManualsInstructions", resourceCulture);
            }
        }
        
        public static string ManualsOwnersManual {
            get {
                return ResourceManager.GetString("ManualsOwnersManual", resourceCulture);
            }
        }
        
        public static string ManualsOwnersManualPdf {
            get {
                return ResourceManager.GetString("ManualsOwnersManualPdf", resourceCulture);
            }
        }
        
        public static string ManualsOwnersManualWeb {
            get {
                return ResourceManager.GetString("ManualsOwnersManualWeb", resourceCulture);
            }
        }
        
        public static string ManualsQuickStartGuide {
            get {
                return ResourceManager.GetString("ManualsQuickStartGuide", resourceCulture);
            }
        }
        
        public static string ManualsQuickStartManual {
            get {
                return ResourceManager.GetString("ManualsQuickStartManual", resourceCulture);
            }
        }
        
        public static string ManualStep1 {
            get {
                return ResourceManager.GetString("ManualStep1", resourceCulture);
            }
        }
        
        public static string ManualStep2 {
            get {
                return ResourceManager.GetString("ManualStep2", resourceCulture);
            }
        }
        
        public static string ManualStep3 {
            get {
                return ResourceManager.GetString("ManualStep3", resourceCulture);
            }
        }
        
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        public static string MapActivationErrorTitle {
            get {
                return ResourceManager.GetString("MapActivationErrorTitle", resourceCulture);
            }
        }
        
        public static string MapAlreadyInstalledToAlternateStorage {
            get {
                return ResourceManager.GetString("MapAlreadyInstalledToAlternateStorage", resourceCulture);
            }
        }
        
        public static string MapAndSoftwareAvailable {
            get {
                return ResourceManager.GetString("MapAndSoftwareAvailable", resourceCulture);
            }
        }
        
        public static string MapAndSoftwareUpdates {
            get {
                return ResourceManager.GetString("MapAndSoftwareUpdates", resourceCulture);
            }
        }
        
        public static string MapChangesCompleted {
            get {
                return ResourceManager.GetString("MapChangesCompleted", resourceCulture);
            }
        }
        
        public static string MapChangesFailed {
            get {
                return ResourceManager.GetString("MapChangesFailed", resourceCulture);
            }
        }
        
        public static string MapCoverage {
            get {
                return ResourceManager.GetString("MapCoverage", resourceCulture);
            }
        }
        
        public static string MapDetails {
            get {
                return ResourceManager.GetString("MapDetails", resourceCulture);
            }
        }
        
        public static string MapDownload {
            get {
                return ResourceManager.GetString("MapDownload", resourceCulture);
            }
        }
        
        public static string MapFleet {
            get {
                return ResourceManager.GetString("MapFleet", resourceCulture);
            }
        }
        
        public static string MapLabel {
            get {
                return ResourceManager.GetString("MapLabel", resourceCulture);
            }
        }
        
        public static string MapNoSpaceDeleteMusic {
            get {
                return ResourceManager.GetString("MapNoSpaceDeleteMusic", resourceCulture);
            }
        }
        
        public static string MapOptions {
            get {
                return ResourceManager.GetString("MapOptions", resourceCulture);
            }
        }
        
        public static string MapRequiredForYourDevice {
            get {
                return ResourceManager.GetString("MapRequiredForYourDevice", resourceCulture);
            }
        }
        
        public static string MapsNotEnoughSpaceOnComputerBody {
            get {
                return ResourceManager.GetString("MapsNotEnoughSpaceOnComputerBody", resourceCulture);
            }
        }
        
        public static string MapSoftwareAvailable {
            get {
                return ResourceManager.GetString("MapSoftwareAvailable", resourceCulture);
            }
        }
        
        public static string MapsReadyInstall {
            get {
                return ResourceManager.GetString("MapsReadyInstall", resourceCulture);
            }
        }
        
        public static string MapsVersion {
            get {
                return ResourceManager.GetString("MapsVersion", resourceCulture);
            }
        }
        
        public static string MapUpdateAlreadyPurchasedBody {
            get {
                return ResourceManager.GetString("MapUpdateAlreadyPurchasedBody", resourceCulture);
            }
        }
        
        public static string MapUpdateAlreadyPurchasedTitle {
            get {
                return ResourceManager.GetString("MapUpdateAlreadyPurchasedTitle", resourceCulture);
            }
        }
        
        public static string MapUpdateChanges {
            get {
                return ResourceManager.GetString("MapUpdateChanges", resourceCulture);
            }
        }
        
        public static string MapUpdateChangesSoftwareNote {
            get {
                return ResourceManager.GetString("MapUpdateChangesSoftwareNote", resourceCulture);
            }
        }
        
        public static string MapUpdateOptions {
            get {
                return ResourceManager.GetString("MapUpdateOptions", resourceCulture);
            }
        }
        
        public static string MapUpdates {
            get {
                return ResourceManager.GetString("MapUpdates", resourceCulture);
            }
        }
        
        public static string MapUpdatesAfterSoftwareUpdate {
            get {
                return ResourceManager.GetString("MapUpdatesAfterSoftwareUpdate", resourceCulture);
            }
        }
        
        public static string MapUpdatesHeader {
            get {
                return ResourceManager.GetString("MapUpdatesHeader", resourceCulture);
            }
        }
        
        public static string March {
            get {
                return ResourceManager.GetString("March", resourceCulture);
            }
        }
        
        public static string MarineAccountAccessLimited {
            get {
                return ResourceManager.GetString("MarineAccountAccessLimited", resourceCulture);
            }
        }
        
        public static string MarineAddAChart {
            get {
                return ResourceManager.GetString("MarineAddAChart", resourceCulture);
            }
        }
        
        public static string MarineAddAChartDescription {
            get {
                return ResourceManager.GetString("MarineAddAChartDescription", resourceCulture);
            }
        }
        
        public static string MarineAddChartsOrDevices {
            get {
                return ResourceManager.GetString("MarineAddChartsOrDevices", resourceCulture);
            }
        }
        
        public static string MarineAndCharts {
            get {
                return ResourceManager.GetString("MarineAndCharts", resourceCulture);
            }
        }
        
        public static string MarineBulkSWInstructions1 {
            get {
                return ResourceManager.GetString("MarineBulkSWInstructions1", resourceCulture);
            }
        }
        
        public static string MarineBulkSWInstructions2 {
            get {
                return ResourceManager.GetString("MarineBulkSWInstructions2", resourceCulture);
            }
        }
        
        public static string MarineBulkSWInstructions3 {
            get {
                return ResourceManager.GetString("MarineBulkSWInstructions3", resourceCulture);
            }
        }
        
        public static string MarineBulkSWInstructionsHeader {
            get {
                return ResourceManager.GetString("MarineBulkSWInstructionsHeader", resourceCulture);
            }
        }
        
        public static string MarineBulkSWInstructionsNote {
            get {
                return ResourceManager.GetString("MarineBulkSWInstructionsNote", resourceCulture);
            }
        }
        
        public static string MarineCardRegistrationFailed {
            get {
                return ResourceManager.GetString("MarineCardRegistrationFailed", resourceCulture);
            }
        }
        
        public static string MarineCardRegistrationFailedAlreadyRegistered {
            get {
                return ResourceManager.GetString("MarineCardRegistrationFailedAlreadyRegistered", resourceCulture);
            }
        }
        
        public static string MarineCharts {
            get {
                return ResourceManager.GetString("MarineCharts", resourceCulture);
            }
        }
        
        public static string MarineChartsAvailable {
            get {
                return ResourceManager.GetString("MarineChartsAvailable", resourceCulture);
            }
        }
        
        public static string MarineChartsUnableToDisplay {
            get {
                return ResourceManager.GetString("MarineChartsUnableToDisplay", resourceCulture);
            }
        }
        
        public static string MarineDashboardRegistrationFailedDescription {
            get {
                return ResourceManager.GetString("MarineDashboardRegistrationFailedDescription", resourceCulture);
            }
        }
        
        public static string MarineFreeChartsAvailable {
            get {
                return ResourceManager.GetString("MarineFreeChartsAvailable", resourceCulture);
            }
        }
        
        public static string MarineHubCardRegistrationFailed {
            get {
                return ResourceManager.GetString("MarineHubCardRegistrationFailed", resourceCulture);
            }
        }
        
        public static string MarineManageChartsDescription {
            get {
                return ResourceManager.GetString("MarineManageChartsDescription", resourceCulture);
            }
        }
        
        public static string MarineManageDeviceDescription {
            get {
                return ResourceManager.GetString("MarineManageDeviceDescription", resourceCulture);
            }
        }
        
        public static string MarineMultiUnitIdRegistrationFailed {
            get {
                return ResourceManager.GetString("MarineMultiUnitIdRegistrationFailed", resourceCulture);
            }
        }
        
        public static string MarineNoChartsAvailable {
            get {
                return ResourceManager.GetString("MarineNoChartsAvailable", resourceCulture);
            }
        }
        
        public static string MarineNoChartsOrDevices {
            get {
                return ResourceManager.GetString("MarineNoChartsOrDevices", resourceCulture);
            }
        }
        
        public static string MarineNoChartsRegisteredInAccount {
            get {
                return ResourceManager.GetString("MarineNoChartsRegisteredInAccount", resourceCulture);
            }
        }
        
        public static string MarineNoDevicesRegisteredInAccount {
            get {
                return ResourceManager.GetString("MarineNoDevicesRegisteredInAccount", resourceCulture);
            }
        }
        
        public static string MarineNotEnoughComputerSpace {
            get {
                return ResourceManager.GetString("MarineNotEnoughComputerSpace", resourceCulture);
            }
        }
        
        public static string MarineRegisterADevice {
            get {
                return ResourceManager.GetString("MarineRegisterADevice", resourceCulture);
            }
        }
        
        public static string MarineRegistrationFailedDescription {
            get {
                return ResourceManager.GetString("MarineRegistrationFailedDescription", resourceCulture);
            }
        }
        
        public static string MarineRegistrationFailedHeader {
            get {
                return ResourceManager.GetString("MarineRegistrationFailedHeader", resourceCulture);
            }
        }
        
        public static string MarineShopForCharts {
            get {
                return ResourceManager.GetString("MarineShopForCharts", resourceCulture);
            }
        }
        
        public static string MarineSubscriptionIntroSdMessage {
            get {
                return ResourceManager.GetString("MarineSubscriptionIntroSdMessage", resourceCulture);
            }
        }
        
        public static string MarineUpdateIntroDownloadEstimateHours {
            get {
                return ResourceManager.GetString("MarineUpdateIntroDownloadEstimateHours", resourceCulture);
            }
        }
        
        public static string MarineUpdateIntroDownloadEstimateMinutes {
            get {
                return ResourceManager.GetString("MarineUpdateIntroDownloadEstimateMinutes", resourceCulture);
            }
        }
        
        public static string MarineUpdateIntroHeader {
            get {
                return ResourceManager.GetString("MarineUpdateIntroHeader", resourceCulture);
            }
        }
        
        public static string MarineUpdateIntroOverrideMessage {
            get {
                return ResourceManager.GetString("MarineUpdateIntroOverrideMessage", resourceCulture);
            }
        }
        
        public static string MarineUpdateIntroReadyMessage {
            get {
                return ResourceManager.GetString("MarineUpdateIntroReadyMessage", resourceCulture);
            }
        }
        
        public static string MarineUpdateIntroSDMessage {
            get {
                return ResourceManager.GetString("MarineUpdateIntroSDMessage", resourceCulture);
            }
        }
        
        public static string MarineUpdateSWIntroDownloadEstimateHours {
            get {
                return ResourceManager.GetString("MarineUpdateSWIntroDownloadEstimateHours", resourceCulture);
            }
        }
        
        public static string MarineUpdateSWIntroDownloadEstimateMinutes {
            get {
                return ResourceManager.GetString("MarineUpdateSWIntroDownloadEstimateMinutes", resourceCulture);
            }
        }
        
        public static string MarineUpdateSWIntroDorlerenMapCardMessage1 {
            get {
                return ResourceManager.GetString("MarineUpdateSWIntroDorlerenMapCardMessage1", resourceCulture);
            }
        }
        
        public static string MarineUpdateSWIntroDorlerenMapCardMessage2 {
            get {
                return ResourceManager.GetString("MarineUpdateSWIntroDorlerenMapCardMessage2", resourceCulture);
            }
        }
        
        public static string MarineUpdateSWIntroDorlerenMapCardMessage3 {
            get {
                return ResourceManager.GetString("MarineUpdateSWIntroDorlerenMapCardMessage3", resourceCulture);
            }
        }
        
        public static string MarineUpdateSWIntroDorlerenMapCardMessageFAQ {
            get {
                return ResourceManager.GetString("MarineUpdateSWIntroDorlerenMapCardMessageFAQ", resourceCulture);
            }
        }
        
        public static string MarineUpdateSWIntroMessage {
            get {
                return ResourceManager.GetString("MarineUpdateSWIntroMessage", resourceCulture);
            }
        }
        
        public static string MarineVesselSetupAlreadyRegistered {
            get {
                return ResourceManager.GetString("MarineVesselSetupAlreadyRegistered", resourceCulture);
            }
        }
        
        public static string MarketingEmailMissingError {
            get {
                return ResourceManager.GetString("MarketingEmailMissingError", resourceCulture);
            }
        }
        
        public static string MarketingRegistrationBody {
            get {
                return ResourceManager.GetString("MarketingRegistrationBody", resourceCulture);
            }
        }
        
        public static string MarketingRegistrationHeader {
            get {
                return ResourceManager.GetString("MarketingRegistrationHeader", resourceCulture);
            }
        }
        
        public static string MarketingRegistrationOption {
            get {
                return ResourceManager.GetString("MarketingRegistrationOption", resourceCulture);
            }
        }

        public static string Maximize {
            get {
                return ResourceManager.GetString("Maximize", resourceCulture);
            }
        }
    }
}

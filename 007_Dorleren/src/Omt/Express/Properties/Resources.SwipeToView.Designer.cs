namespace Dorleren.Omt.Express.Properties {
    using System;
    
    
    public partial class Resources {

        public static string SwipeToNavigateTitle {
            get {
                return ResourceManager.GetString("SwipeToNavigateTitle", resourceCulture);
            }
        }

        public static string SyncButton {
            get {
                return ResourceManager.GetString("SyncButton", resourceCulture);
            }
        }

        public static string SyncComplete {
            get {
                return ResourceManager.GetString("SyncComplete", resourceCulture);
            }
        }

        public static string SyncDescription {
            get {
                return ResourceManager.GetString("SyncDescription", resourceCulture);
            }
        }

        public static string SyncDescriptionVivoFit4 {
            get {
                return ResourceManager.GetString("SyncDescriptionVivoFit4", resourceCulture);
            }
        }

        public static string SyncError {
            get {
                return ResourceManager.GetString("SyncError", resourceCulture);
            }
        }

        public static string SyncErrorAttention {
            get {
                return ResourceManager.GetString("SyncErrorAttention", resourceCulture);
            }
        }

        public static string SyncErrorBusy {
            get {
                return ResourceManager.GetString("SyncErrorBusy", resourceCulture);
            }
        }

        public static string SyncErrorTitle {
            get {
                return ResourceManager.GetString("SyncErrorTitle", resourceCulture);
            }
        }

        public static string SyncErrorUpdateConnectData {
            get {
                return ResourceManager.GetString("SyncErrorUpdateConnectData", resourceCulture);
            }
        }

        public static string SyncFailed {
            get {
                return ResourceManager.GetString("SyncFailed", resourceCulture);
            }
        }

        public static string Syncing {
            get {
                return ResourceManager.GetString("Syncing", resourceCulture);
            }
        }

        public static string SyncPartialFailure {
            get {
                return ResourceManager.GetString("SyncPartialFailure", resourceCulture);
            }
        }

        public static string SyncToInstall {
            get {
                return ResourceManager.GetString("SyncToInstall", resourceCulture);
            }
        }

        public static string SyncToUpdate {
            get {
                return ResourceManager.GetString("SyncToUpdate", resourceCulture);
            }
        }

        public static string SyncTrayError {
            get {
                return ResourceManager.GetString("SyncTrayError", resourceCulture);
            }
        }

        public static string SyncTrayErrorSeeExpress {
            get {
                return ResourceManager.GetString("SyncTrayErrorSeeExpress", resourceCulture);
            }
        }

        public static string SyncWithDorlerenConnect {
            get {
                return ResourceManager.GetString("SyncWithDorlerenConnect", resourceCulture);
            }
        }

        public static string TabCourses {
            get {
                return ResourceManager.GetString("TabCourses", resourceCulture);
            }
        }

        public static string TabDorlerenConnect {
            get {
                return ResourceManager.GetString("TabDorlerenConnect", resourceCulture);
            }
        }

        public static string TabManuals {
            get {
                return ResourceManager.GetString("TabManuals", resourceCulture);
            }
        }

        public static string TabMaps {
            get {
                return ResourceManager.GetString("TabMaps", resourceCulture);
            }
        }

        public static string TabPrivacy {
            get {
                return ResourceManager.GetString("TabPrivacy", resourceCulture);
            }
        }

        public static string TabUtilities {
            get {
                return ResourceManager.GetString("TabUtilities", resourceCulture);
            }
        }

        public static string TakeTour {
            get {
                return ResourceManager.GetString("TakeTour", resourceCulture);
            }
        }

        public static string TemporarilyUnavailable {
            get {
                return ResourceManager.GetString("TemporarilyUnavailable", resourceCulture);
            }
        }

        public static string TemporaryServerErrorBody {
            get {
                return ResourceManager.GetString("TemporaryServerErrorBody", resourceCulture);
            }
        }

        public static string Terabyte {
            get {
                return ResourceManager.GetString("Terabyte", resourceCulture);
            }
        }

        public static string TermsAndConditions {
            get {
                return ResourceManager.GetString("TermsAndConditions", resourceCulture);
            }
        }

        public static string TermsOfUse {
            get {
                return ResourceManager.GetString("TermsOfUse", resourceCulture);
            }
        }

        public static string TheMicroSDCard {
            get {
                return ResourceManager.GetString("TheMicroSDCard", resourceCulture);
            }
        }

        public static string TheMicroSDCardCap {
            get {
                return ResourceManager.GetString("TheMicroSDCardCap", resourceCulture);
            }
        }

        public static string TheSDCard {
            get {
                return ResourceManager.GetString("TheSDCard", resourceCulture);
            }
        }

        public static string TheSDCardCap {
            get {
                return ResourceManager.GetString("TheSDCardCap", resourceCulture);
            }
        }

        public static string ThirdPartyEstimatedTime {
            get {
                return ResourceManager.GetString("ThirdPartyEstimatedTime", resourceCulture);
            }
        }

        public static string ThirdPartyWizardDoNotUnplug {
            get {
                return ResourceManager.GetString("ThirdPartyWizardDoNotUnplug", resourceCulture);
            }
        }

        public static string ThirdPartyWizardExternalMemoryNeeded {
            get {
                return ResourceManager.GetString("ThirdPartyWizardExternalMemoryNeeded", resourceCulture);
            }
        }

        public static string ThirdPartyWizardInstallingContentFrom {
            get {
                return ResourceManager.GetString("ThirdPartyWizardInstallingContentFrom", resourceCulture);
            }
        }

        public static string ThirdPartyWizardIntroHeader {
            get {
                return ResourceManager.GetString("ThirdPartyWizardIntroHeader", resourceCulture);
            }
        }

        public static string ThirdPartyWizardNextStep {
            get {
                return ResourceManager.GetString("ThirdPartyWizardNextStep", resourceCulture);
            }
        }

        public static string ThirdPartyWizardShownForFirstParty {
            get {
                return ResourceManager.GetString("ThirdPartyWizardShownForFirstParty", resourceCulture);
            }
        }

        public static string ThirdPartyWizardSoftwareUpdatesNeeded {
            get {
                return ResourceManager.GetString("ThirdPartyWizardSoftwareUpdatesNeeded", resourceCulture);
            }
        }

        public static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }

        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }

        public static string TimeoutBody {
            get {
                return ResourceManager.GetString("TimeoutBody", resourceCulture);
            }
        }

        public static string TimeoutBody1 {
            get {
                return ResourceManager.GetString("TimeoutBody1", resourceCulture);
            }
        }

        public static string TimeoutBody1Vivo {
            get {
                return ResourceManager.GetString("TimeoutBody1Vivo", resourceCulture);
            }
        }

        public static string TimeoutBody2 {
            get {
                return ResourceManager.GetString("TimeoutBody2", resourceCulture);
            }
        }

        public static string TimeoutBody2Vivo {
            get {
                return ResourceManager.GetString("TimeoutBody2Vivo", resourceCulture);
            }
        }

        public static string TimeoutBody3Vivo {
            get {
                return ResourceManager.GetString("TimeoutBody3Vivo", resourceCulture);
            }
        }

        public static string TimeoutBodyGeneric {
            get {
                return ResourceManager.GetString("TimeoutBodyGeneric", resourceCulture);
            }
        }

        public static string TimeoutBodyVivo {
            get {
                return ResourceManager.GetString("TimeoutBodyVivo", resourceCulture);
            }
        }

        public static string TimeoutTitle {
            get {
                return ResourceManager.GetString("TimeoutTitle", resourceCulture);
            }
        }

        public static string TimeRemaining {
            get {
                return ResourceManager.GetString("TimeRemaining", resourceCulture);
            }
        }

        public static string Tips {
            get {
                return ResourceManager.GetString("Tips", resourceCulture);
            }
        }

        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }

        public static string ToCompleteSoftwareUpdateTitle {
            get {
                return ResourceManager.GetString("ToCompleteSoftwareUpdateTitle", resourceCulture);
            }
        }

        public static string TodayAt {
            get {
                return ResourceManager.GetString("TodayAt", resourceCulture);
            }
        }

        public static string ToGetStarted {
            get {
                return ResourceManager.GetString("ToGetStarted", resourceCulture);
            }
        }

        public static string ToggleRemount {
            get {
                return ResourceManager.GetString("ToggleRemount", resourceCulture);
            }
        }

        public static string ToLabel {
            get {
                return ResourceManager.GetString("ToLabel", resourceCulture);
            }
        }

        public static string ToolsAndContent {
            get {
                return ResourceManager.GetString("ToolsAndContent", resourceCulture);
            }
        }

        public static string ToolsAndContentDescription {
            get {
                return ResourceManager.GetString("ToolsAndContentDescription", resourceCulture);
            }
        }

        public static string TotalDuration {
            get {
                return ResourceManager.GetString("TotalDuration", resourceCulture);
            }
        }

        public static string Totals {
            get {
                return ResourceManager.GetString("Totals", resourceCulture);
            }
        }

        public static string TrackingEvents {
            get {
                return ResourceManager.GetString("TrackingEvents", resourceCulture);
            }
        }

        public static string TrackingRecords {
            get {
                return ResourceManager.GetString("TrackingRecords", resourceCulture);
            }
        }

        public static string TradingTerms {
            get {
                return ResourceManager.GetString("TradingTerms", resourceCulture);
            }
        }

        public static string TradingTermsBody {
            get {
                return ResourceManager.GetString("TradingTermsBody", resourceCulture);
            }
        }

        public static string TrafficDescription {
            get {
                return ResourceManager.GetString("TrafficDescription", resourceCulture);
            }
        }

        public static string TrafficTitle {
            get {
                return ResourceManager.GetString("TrafficTitle", resourceCulture);
            }
        }

        public static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }

        public static string TransferBody {
            get {
                return ResourceManager.GetString("TransferBody", resourceCulture);
            }
        }

        public static string TransferComplete {
            get {
                return ResourceManager.GetString("TransferComplete", resourceCulture);
            }
        }

        public static string TransferHeader {
            get {
                return ResourceManager.GetString("TransferHeader", resourceCulture);
            }
        }

        public static string TransferNow {
            get {
                return ResourceManager.GetString("TransferNow", resourceCulture);
            }
        }

        public static string TransferRate {
            get {
                return ResourceManager.GetString("TransferRate", resourceCulture);
            }
        }

        public static string Transferring {
            get {
                return ResourceManager.GetString("Transferring", resourceCulture);
            }
        }

        public static string TrueUpFailureMessage {
            get {
                return ResourceManager.GetString("TrueUpFailureMessage", resourceCulture);
            }
        }

        public static string TrueUpFailureTitle {
            get {
                return ResourceManager.GetString("TrueUpFailureTitle", resourceCulture);
            }
        }

        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }

        public static string TryDownloadAgainDlc {
            get {
                return ResourceManager.GetString("TryDownloadAgainDlc", resourceCulture);
            }
        }

        public static string TryInstallAgainDlc {
            get {
                return ResourceManager.GetString("TryInstallAgainDlc", resourceCulture);
            }
        }

        public static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }

        public static string TurningOnBacklightBody {
            get {
                return ResourceManager.GetString("TurningOnBacklightBody", resourceCulture);
            }
        }

        public static string TurningOnBacklightTitle {
            get {
                return ResourceManager.GetString("TurningOnBacklightTitle", resourceCulture);
            }
        }

        public static string TurningOnScreenBody {
            get {
                return ResourceManager.GetString("TurningOnScreenBody", resourceCulture);
            }
        }

        public static string TurningOnScreenTitle {
            get {
                return ResourceManager.GetString("TurningOnScreenTitle", resourceCulture);
            }
        }

        public static string UIActiveQuestion {
            get {
                return ResourceManager.GetString("UIActiveQuestion", resourceCulture);
            }
        }

        public static string UIQuestionLibrary {
            get {
                return ResourceManager.GetString("UIQuestionLibrary", resourceCulture);
            }
        }

        public static string UIResponse {
            get {
                return ResourceManager.GetString("UIResponse", resourceCulture);
            }
        }

        public static string UnableToAddDeviceHeader {
            get {
                return ResourceManager.GetString("UnableToAddDeviceHeader", resourceCulture);
            }
        }

        public static string UnableToCancelUpdateBody {
            get {
                return ResourceManager.GetString("UnableToCancelUpdateBody", resourceCulture);
            }
        }

        public static string UnableToCancelUpdateTitle {
            get {
                return ResourceManager.GetString("UnableToCancelUpdateTitle", resourceCulture);
            }
        }

        public static string UnableToContinueOrder {
            get {
                return ResourceManager.GetString("UnableToContinueOrder", resourceCulture);
            }
        }

        public static string UnableToEditName {
            get {
                return ResourceManager.GetString("UnableToEditName", resourceCulture);
            }
        }

        public static string UnableToGetUnlockCodes {
            get {
                return ResourceManager.GetString("UnableToGetUnlockCodes", resourceCulture);
            }
        }

        public static string UnableToInstall {
            get {
                return ResourceManager.GetString("UnableToInstall", resourceCulture);
            }
        }

        public static string UnableToInstallMessage {
            get {
                return ResourceManager.GetString("UnableToInstallMessage", resourceCulture);
            }
        }

        public static string UnableToInstallNotification {
            get {
                return ResourceManager.GetString("UnableToInstallNotification", resourceCulture);
            }
        }

        public static string UnableToInstallUpdate {
            get {
                return ResourceManager.GetString("UnableToInstallUpdate", resourceCulture);
            }
        }

        public static string UnableToRegister {
            get {
                return ResourceManager.GetString("UnableToRegister", resourceCulture);
            }
        }

        public static string UnableToRegisterDeviceBody {
            get {
                return ResourceManager.GetString("UnableToRegisterDeviceBody", resourceCulture);
            }
        }

        public static string UnableToRegisterDeviceTitle {
            get {
                return ResourceManager.GetString("UnableToRegisterDeviceTitle", resourceCulture);
            }
        }

        public static string UnableToRemove {
            get {
                return ResourceManager.GetString("UnableToRemove", resourceCulture);
            }
        }

        public static string UnableToRemoveBody {
            get {
                return ResourceManager.GetString("UnableToRemoveBody", resourceCulture);
            }
        }

        public static string UnauthorizedBody {
            get {
                return ResourceManager.GetString("UnauthorizedBody", resourceCulture);
            }
        }

        public static string UnauthorizedHealthBody {
            get {
                return ResourceManager.GetString("UnauthorizedHealthBody", resourceCulture);
            }
        }

        public static string UnauthorizedTitle {
            get {
                return ResourceManager.GetString("UnauthorizedTitle", resourceCulture);
            }
        }

        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }

        public static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }

        public static string UnexpectedErrorFleet {
            get {
                return ResourceManager.GetString("UnexpectedErrorFleet", resourceCulture);
            }
        }

        public static string UnitIDFormat {
            get {
                return ResourceManager.GetString("UnitIDFormat", resourceCulture);
            }
        }

        public static string UniversalMapSdStorageBanner {
            get {
                return ResourceManager.GetString("UniversalMapSdStorageBanner", resourceCulture);
            }
        }

        public static string UniversalMapSdStorageTooltip {
            get {
                return ResourceManager.GetString("UniversalMapSdStorageTooltip", resourceCulture);
            }
        }

        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }

        public static string UnlockCodes {
            get {
                return ResourceManager.GetString("UnlockCodes", resourceCulture);
            }
        }

        public static string UnlockCodesEmailSent {
            get {
                return ResourceManager.GetString("UnlockCodesEmailSent", resourceCulture);
            }
        }

        public static string UnlockCodesInstructions {
            get {
                return ResourceManager.GetString("UnlockCodesInstructions", resourceCulture);
            }
        }

        public static string UnlockTheWatchBody {
            get {
                return ResourceManager.GetString("UnlockTheWatchBody", resourceCulture);
            }
        }

        public static string UnlockTheWatchTitle {
            get {
                return ResourceManager.GetString("UnlockTheWatchTitle", resourceCulture);
            }
        }

        public static string UnsupportedOS {
            get {
                return ResourceManager.GetString("UnsupportedOS", resourceCulture);
            }
        }

        public static string UpdatableSdNotEnoughSpace {
            get {
                return ResourceManager.GetString("UpdatableSdNotEnoughSpace", resourceCulture);
            }
        }

        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }

        public static string UpdateAvailable {
            get {
                return ResourceManager.GetString("UpdateAvailable", resourceCulture);
            }
        }

        public static string UpdateCourse {
            get {
                return ResourceManager.GetString("UpdateCourse", resourceCulture);
            }
        }

        public static string UpdateCourses {
            get {
                return ResourceManager.GetString("UpdateCourses", resourceCulture);
            }
        }

        public static string UpdateDetails {
            get {
                return ResourceManager.GetString("UpdateDetails", resourceCulture);
            }
        }

        public static string UpdateErrorCoreService {
            get {
                return ResourceManager.GetString("UpdateErrorCoreService", resourceCulture);
            }
        }

        public static string UpdateErrorDownload {
            get {
                return ResourceManager.GetString("UpdateErrorDownload", resourceCulture);
            }
        }

        public static string UpdateErrorInstallation {
            get {
                return ResourceManager.GetString("UpdateErrorInstallation", resourceCulture);
            }
        }

        public static string UpdateErrorUnknown {
            get {
                return ResourceManager.GetString("UpdateErrorUnknown", resourceCulture);
            }
        }

        public static string UpdateFailedSupportBanner {
            get {
                return ResourceManager.GetString("UpdateFailedSupportBanner", resourceCulture);
            }
        }

        public static string UpdateIntroBaseCampAndMapInstall {
            get {
                return ResourceManager.GetString("UpdateIntroBaseCampAndMapInstall", resourceCulture);
            }
        }

        public static string UpdateIntroBaseCampDetails {
            get {
                return ResourceManager.GetString("UpdateIntroBaseCampDetails", resourceCulture);
            }
        }

        public static string UpdateIntroBaseCampInstall {
            get {
                return ResourceManager.GetString("UpdateIntroBaseCampInstall", resourceCulture);
            }
        }

        public static string UpdateIntroCannotInstallToDevice {
            get {
                return ResourceManager.GetString("UpdateIntroCannotInstallToDevice", resourceCulture);
            }
        }

        public static string UpdateIntroComputerInstall {
            get {
                return ResourceManager.GetString("UpdateIntroComputerInstall", resourceCulture);
            }
        }

        public static string UpdateIntroComputerInstallRequired {
            get {
                return ResourceManager.GetString("UpdateIntroComputerInstallRequired", resourceCulture);
            }
        }

        public static string UpdateIntroContinueToWizard {
            get {
                return ResourceManager.GetString("UpdateIntroContinueToWizard", resourceCulture);
            }
        }

        public static string UpdateIntroCoursesBegin {
            get {
                return ResourceManager.GetString("UpdateIntroCoursesBegin", resourceCulture);
            }
        }

        public static string UpdateIntroDisconnectDeviceWarning {
            get {
                return ResourceManager.GetString("UpdateIntroDisconnectDeviceWarning", resourceCulture);
            }
        }

        public static string UpdateIntroDisconnectMemoryWarning {
            get {
                return ResourceManager.GetString("UpdateIntroDisconnectMemoryWarning", resourceCulture);
            }
        }

        public static string UpdateIntroHardDriveSpace {
            get {
                return ResourceManager.GetString("UpdateIntroHardDriveSpace", resourceCulture);
            }
        }

        public static string UpdateIntroHeader {
            get {
                return ResourceManager.GetString("UpdateIntroHeader", resourceCulture);
            }
        }

        public static string UpdateIntroMapInstallDetails {
            get {
                return ResourceManager.GetString("UpdateIntroMapInstallDetails", resourceCulture);
            }
        }

        public static string UpdateIntroMapsBegin {
            get {
                return ResourceManager.GetString("UpdateIntroMapsBegin", resourceCulture);
            }
        }

        public static string UpdateIntroPossibleRestart {
            get {
                return ResourceManager.GetString("UpdateIntroPossibleRestart", resourceCulture);
            }
        }

        public static string UpdateIntroRestartModelAfter {
            get {
                return ResourceManager.GetString("UpdateIntroRestartModelAfter", resourceCulture);
            }
        }

        public static string UpdateIntroRestartModelBetween {
            get {
                return ResourceManager.GetString("UpdateIntroRestartModelBetween", resourceCulture);
            }
        }

        public static string UpdateIntroSoftwareEstimate {
            get {
                return ResourceManager.GetString("UpdateIntroSoftwareEstimate", resourceCulture);
            }
        }

        public static string UpdateIntroTotalEstimate {
            get {
                return ResourceManager.GetString("UpdateIntroTotalEstimate", resourceCulture);
            }
        }

        public static string UpdateIntroUseBaseCamp {
            get {
                return ResourceManager.GetString("UpdateIntroUseBaseCamp", resourceCulture);
            }
        }

        public static string UpdateIntroUseMapInstall {
            get {
                return ResourceManager.GetString("UpdateIntroUseMapInstall", resourceCulture);
            }
        }

        public static string UpdateMap {
            get {
                return ResourceManager.GetString("UpdateMap", resourceCulture);
            }
        }

        public static string UpdatePassword {
            get {
                return ResourceManager.GetString("UpdatePassword", resourceCulture);
            }
        }

        public static string UpdatesAvailable {
            get {
                return ResourceManager.GetString("UpdatesAvailable", resourceCulture);
            }
        }

        public static string UpdatesAvailableHeader {
            get {
                return ResourceManager.GetString("UpdatesAvailableHeader", resourceCulture);
            }
        }

        public static string UpdatesAvailableMessage {
            get {
                return ResourceManager.GetString("UpdatesAvailableMessage", resourceCulture);
            }
        }

        public static string UpdatesAvailableTitle {
            get {
                return ResourceManager.GetString("UpdatesAvailableTitle", resourceCulture);
            }
        }

        public static string UpdateSchedule {
            get {
                return ResourceManager.GetString("UpdateSchedule", resourceCulture);
            }
        }

        public static string UpdatesComplete {
            get {
                return ResourceManager.GetString("UpdatesComplete", resourceCulture);
            }
        }

        public static string UpdatesCompleteFleet {
            get {
                return ResourceManager.GetString("UpdatesCompleteFleet", resourceCulture);
            }
        }

        public static string UpdatesMapData {
            get {
                return ResourceManager.GetString("UpdatesMapData", resourceCulture);
            }
        }

        public static string UpdateSoftware {
            get {
                return ResourceManager.GetString("UpdateSoftware", resourceCulture);
            }
        }

        public static string UpdatesReadyMessage {
            get {
                return ResourceManager.GetString("UpdatesReadyMessage", resourceCulture);
            }
        }

        public static string UpdatesReadyTitle {
            get {
                return ResourceManager.GetString("UpdatesReadyTitle", resourceCulture);
            }
        }

        public static string UpdateToLatestVersion {
            get {
                return ResourceManager.GetString("UpdateToLatestVersion", resourceCulture);
            }
        }

        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }

        public static string UpdatingCourses {
            get {
                return ResourceManager.GetString("UpdatingCourses", resourceCulture);
            }
        }

        public static string UpdatingFormat {
            get {
                return ResourceManager.GetString("UpdatingFormat", resourceCulture);
            }
        }

        public static string UpdatingMaps {
            get {
                return ResourceManager.GetString("UpdatingMaps", resourceCulture);
            }
        }

        public static string UpdatingSoftware {
            get {
                return ResourceManager.GetString("UpdatingSoftware", resourceCulture);
            }
        }

        public static string UploadComplete {
            get {
                return ResourceManager.GetString("UploadComplete", resourceCulture);
            }
        }

        public static string UpToDate {
            get {
                return ResourceManager.GetString("UpToDate", resourceCulture);
            }
        }

        public static string UpToDateCourses {
            get {
                return ResourceManager.GetString("UpToDateCourses", resourceCulture);
            }
        }

        public static string UpToDateDescription {
            get {
                return ResourceManager.GetString("UpToDateDescription", resourceCulture);
            }
        }

        public static string UpToDateFleet {
            get {
                return ResourceManager.GetString("UpToDateFleet", resourceCulture);
            }
        }

        public static string UpToDateMap {
            get {
                return ResourceManager.GetString("UpToDateMap", resourceCulture);
            }
        }

        public static string UpToDateMaps {
            get {
                return ResourceManager.GetString("UpToDateMaps", resourceCulture);
            }
        }

        public static string UpToDateSoftware {
            get {
                return ResourceManager.GetString("UpToDateSoftware", resourceCulture);
            }
        }

        public static string UsbConnected {
            get {
                return ResourceManager.GetString("UsbConnected", resourceCulture);
            }
        }

        public static string UsbDisconnected {
            get {
                return ResourceManager.GetString("UsbDisconnected", resourceCulture);
            }
        }

        public static string USBDriveTooLarge {
            get {
                return ResourceManager.GetString("USBDriveTooLarge", resourceCulture);
            }
        }

        public static string USBDriveTooSmall {
            get {
                return ResourceManager.GetString("USBDriveTooSmall", resourceCulture);
            }
        }

        public static string USBDriveUnwritable {
            get {
                return ResourceManager.GetString("USBDriveUnwritable", resourceCulture);
            }
        }

        public static string UseItunesOrManual {
            get {
                return ResourceManager.GetString("UseItunesOrManual", resourceCulture);
            }
        }

        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }

        public static string UserProfile {
            get {
                return ResourceManager.GetString("UserProfile", resourceCulture);
            }
        }

        public static string UsingControlsBody {
            get {
                return ResourceManager.GetString("UsingControlsBody", resourceCulture);
            }
        }

        public static string UsingControlsTitle {
            get {
                return ResourceManager.GetString("UsingControlsTitle", resourceCulture);
            }
        }

        public static string UsingYourDevice {
            get {
                return ResourceManager.GetString("UsingYourDevice", resourceCulture);
            }
        }

        public static string VariousArtists {
            get {
                return ResourceManager.GetString("VariousArtists", resourceCulture);
            }
        }

        public static string Vector {
            get {
                return ResourceManager.GetString("Vector", resourceCulture);
            }
        }

        public static string Vehicle {
            get {
                return ResourceManager.GetString("Vehicle", resourceCulture);
            }
        }

        public static string VehicleInformationExpiredDescription {
            get {
                return ResourceManager.GetString("VehicleInformationExpiredDescription", resourceCulture);
            }
        }

        public static string VehicleInformationExpiredTitle {
            get {
                return ResourceManager.GetString("VehicleInformationExpiredTitle", resourceCulture);
            }
        }

        public static string Vehicles {
            get {
                return ResourceManager.GetString("Vehicles", resourceCulture);
            }
        }

        public static string VehiclesAndVoicesNotAvailable {
            get {
                return ResourceManager.GetString("VehiclesAndVoicesNotAvailable", resourceCulture);
            }
        }

        public static string VerizonActivationBody {
            get {
                return ResourceManager.GetString("VerizonActivationBody", resourceCulture);
            }
        }

        public static string VerizonActivationHeader {
            get {
                return ResourceManager.GetString("VerizonActivationHeader", resourceCulture);
            }
        }

        public static string VerizonActivationShortBody {
            get {
                return ResourceManager.GetString("VerizonActivationShortBody", resourceCulture);
            }
        }

        public static string VerizonActivationStep1 {
            get {
                return ResourceManager.GetString("VerizonActivationStep1", resourceCulture);
            }
        }

        public static string VerizonActivationStep2a {
            get {
                return ResourceManager.GetString("VerizonActivationStep2a", resourceCulture);
            }
        }

        public static string VerizonActivationStep2b {
            get {
                return ResourceManager.GetString("VerizonActivationStep2b", resourceCulture);
            }
        }

        public static string VerizonActivationStep2c {
            get {
                return ResourceManager.GetString("VerizonActivationStep2c", resourceCulture);
            }
        }

        public static string VerizonActivationStep3 {
            get {
                return ResourceManager.GetString("VerizonActivationStep3", resourceCulture);
            }
        }

        public static string VerizonActivationStep4ClickClose {
            get {
                return ResourceManager.GetString("VerizonActivationStep4ClickClose", resourceCulture);
            }
        }

        public static string VerizonActivationStep4ClickNext {
            get {
                return ResourceManager.GetString("VerizonActivationStep4ClickNext", resourceCulture);
            }
        }

        public static string VerizonDeviceIMEI {
            get {
                return ResourceManager.GetString("VerizonDeviceIMEI", resourceCulture);
            }
        }

        public static string VerizonOpenLink {
            get {
                return ResourceManager.GetString("VerizonOpenLink", resourceCulture);
            }
        }

        public static string VerizonSupport {
            get {
                return ResourceManager.GetString("VerizonSupport", resourceCulture);
            }
        }

        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }

        public static string VersionFormat {
            get {
                return ResourceManager.GetString("VersionFormat", resourceCulture);
            }
        }

        public static string VersionLabel {
            get {
                return ResourceManager.GetString("VersionLabel", resourceCulture);
            }
        }

        public static string Vessel {
            get {
                return ResourceManager.GetString("Vessel", resourceCulture);
            }
        }

        public static string VesselAccountDescription {
            get {
                return ResourceManager.GetString("VesselAccountDescription", resourceCulture);
            }
        }

        public static string VesselAccountDeviceDescription {
            get {
                return ResourceManager.GetString("VesselAccountDeviceDescription", resourceCulture);
            }
        }

        public static string VesselAccountHeader {
            get {
                return ResourceManager.GetString("VesselAccountHeader", resourceCulture);
            }
        }

        public static string VesselDataCollectionBody {
            get {
                return ResourceManager.GetString("VesselDataCollectionBody", resourceCulture);
            }
        }

        public static string VesselDataCollectionCheckboxText {
            get {
                return ResourceManager.GetString("VesselDataCollectionCheckboxText", resourceCulture);
            }
        }

        public static string VesselName {
            get {
                return ResourceManager.GetString("VesselName", resourceCulture);
            }
        }

        public static string VesselNameExplanation {
            get {
                return ResourceManager.GetString("VesselNameExplanation", resourceCulture);
            }
        }

        public static string VesselNameInvalid {
            get {
                return ResourceManager.GetString("VesselNameInvalid", resourceCulture);
            }
        }

        public static string VesselNote {
            get {
                return ResourceManager.GetString("VesselNote", resourceCulture);
            }
        }

        public static string VesselNoteSignIn {
            get {
                return ResourceManager.GetString("VesselNoteSignIn", resourceCulture);
            }
        }

        public static string VesselSetupCompleteNotification {
            get {
                return ResourceManager.GetString("VesselSetupCompleteNotification", resourceCulture);
            }
        }

        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }

        public static string ViewAccount {
            get {
                return ResourceManager.GetString("ViewAccount", resourceCulture);
            }
        }

        public static string ViewAdditionalHelp {
            get {
                return ResourceManager.GetString("ViewAdditionalHelp", resourceCulture);
            }
        }
    }
}

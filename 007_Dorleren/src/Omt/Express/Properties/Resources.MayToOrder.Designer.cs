namespace Dorleren.Omt.Express.Properties
{
    public partial class Resources {
        
        public static string May {
            get {
                return ResourceManager.GetString("May", resourceCulture);
            }
        }
        
        public static string MayNeedHelpNotification {
            get {
                return ResourceManager.GetString("MayNeedHelpNotification", resourceCulture);
            }
        }
        
        public static string MayNeedHelpNotificationDualProm {
            get {
                return ResourceManager.GetString("MayNeedHelpNotificationDualProm", resourceCulture);
            }
        }
        
        public static string MayNeedRestartAfterMapUpdate {
            get {
                return ResourceManager.GetString("MayNeedRestartAfterMapUpdate", resourceCulture);
            }
        }
        
        public static string MBpersecond {
            get {
                return ResourceManager.GetString("MBpersecond", resourceCulture);
            }
        }
        
        public static string MediaFolderInstructions {
            get {
                return ResourceManager.GetString("MediaFolderInstructions", resourceCulture);
            }
        }
        
        public static string MediaSelectionWarning {
            get {
                return ResourceManager.GetString("MediaSelectionWarning", resourceCulture);
            }
        }
        
        public static string MediumIntensity {
            get {
                return ResourceManager.GetString("MediumIntensity", resourceCulture);
            }
        }
        
        public static string Megabyte {
            get {
                return ResourceManager.GetString("Megabyte", resourceCulture);
            }
        }
        
        public static string MenuItemAbout {
            get {
                return ResourceManager.GetString("MenuItemAbout", resourceCulture);
            }
        }
        
        public static string MenuItemBringAllToFront {
            get {
                return ResourceManager.GetString("MenuItemBringAllToFront", resourceCulture);
            }
        }
        
        public static string MenuItemClose {
            get {
                return ResourceManager.GetString("MenuItemClose", resourceCulture);
            }
        }
        
        public static string MenuItemCopy {
            get {
                return ResourceManager.GetString("MenuItemCopy", resourceCulture);
            }
        }
        
        public static string MenuItemCut {
            get {
                return ResourceManager.GetString("MenuItemCut", resourceCulture);
            }
        }
        
        public static string MenuItemEdit {
            get {
                return ResourceManager.GetString("MenuItemEdit", resourceCulture);
            }
        }
        
        public static string MenuItemExit {
            get {
                return ResourceManager.GetString("MenuItemExit", resourceCulture);
            }
        }
        
        public static string MenuItemExpressHelp {
            get {
                return ResourceManager.GetString("MenuItemExpressHelp", resourceCulture);
            }
        }
        
        public static string MenuItemHelp {
            get {
                return ResourceManager.GetString("MenuItemHelp", resourceCulture);
            }
        }
        
        public static string MenuItemHideExpress {
            get {
                return ResourceManager.GetString("MenuItemHideExpress", resourceCulture);
            }
        }
        
        public static string MenuItemHideOthers {
            get {
                return ResourceManager.GetString("MenuItemHideOthers", resourceCulture);
            }
        }
        
        public static string MenuItemLaunch {
            get {
                return ResourceManager.GetString("MenuItemLaunch", resourceCulture);
            }
        }
        
        public static string MenuItemMinimize {
            get {
                return ResourceManager.GetString("MenuItemMinimize", resourceCulture);
            }
        }
        
        public static string MenuItemPaste {
            get {
                return ResourceManager.GetString("MenuItemPaste", resourceCulture);
            }
        }
        
        public static string MenuItemPreferences {
            get {
                return ResourceManager.GetString("MenuItemPreferences", resourceCulture);
            }
        }
        
        public static string MenuItemQuit {
            get {
                return ResourceManager.GetString("MenuItemQuit", resourceCulture);
            }
        }
        
        public static string MenuItemSelectAll {
            get {
                return ResourceManager.GetString("MenuItemSelectAll", resourceCulture);
            }
        }
        
        public static string MenuItemSettings {
            get {
                return ResourceManager.GetString("MenuItemSettings", resourceCulture);
            }
        }
        
        public static string MenuItemShowAll {
            get {
                return ResourceManager.GetString("MenuItemShowAll", resourceCulture);
            }
        }
        
        public static string MenuItemWindow {
            get {
                return ResourceManager.GetString("MenuItemWindow", resourceCulture);
            }
        }
        
        public static string MetricsFile {
            get {
                return ResourceManager.GetString("MetricsFile", resourceCulture);
            }
        }
        
        public static string MicroSDCard {
            get {
                return ResourceManager.GetString("MicroSDCard", resourceCulture);
            }
        }
        
        public static string MicroSDFoundHeader {
            get {
                return ResourceManager.GetString("MicroSDFoundHeader", resourceCulture);
            }
        }
        
        public static string MigratedUserHeader {
            get {
                return ResourceManager.GetString("MigratedUserHeader", resourceCulture);
            }
        }
        
        public static string MigratedUserMac {
            get {
                return ResourceManager.GetString("MigratedUserMac", resourceCulture);
            }
        }
        
        public static string MigratedUserPc {
            get {
                return ResourceManager.GetString("MigratedUserPc", resourceCulture);
            }
        }
        
        public static string MigrationInProgress {
            get {
                return ResourceManager.GetString("MigrationInProgress", resourceCulture);
            }
        }
        
        public static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        public static string Minimize {
            get {
                return ResourceManager.GetString("Minimize", resourceCulture);
            }
        }
        
        public static string Mins {
            get {
                return ResourceManager.GetString("Mins", resourceCulture);
            }
        }
        
        public static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        public static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }
        
        public static string MinutesRemaining {
            get {
                return ResourceManager.GetString("MinutesRemaining", resourceCulture);
            }
        }
        
        public static string MissingFilesError {
            get {
                return ResourceManager.GetString("MissingFilesError", resourceCulture);
            }
        }
        
        public static string ModelLabel {
            get {
                return ResourceManager.GetString("ModelLabel", resourceCulture);
            }
        }
        
        public static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        public static string Monitoring {
            get {
                return ResourceManager.GetString("Monitoring", resourceCulture);
            }
        }
        
        public static string MonitoringDaily {
            get {
                return ResourceManager.GetString("MonitoringDaily", resourceCulture);
            }
        }
        
        public static string Months {
            get {
                return ResourceManager.GetString("Months", resourceCulture);
            }
        }
        
        public static string MoreDevices {
            get {
                return ResourceManager.GetString("MoreDevices", resourceCulture);
            }
        }
        
        public static string MoreInformation {
            get {
                return ResourceManager.GetString("MoreInformation", resourceCulture);
            }
        }
        
        public static string MoreStorageSpaceNeeded {
            get {
                return ResourceManager.GetString("MoreStorageSpaceNeeded", resourceCulture);
            }
        }
        
        public static string MoreStorageSpaceNeededBody {
            get {
                return ResourceManager.GetString("MoreStorageSpaceNeededBody", resourceCulture);
            }
        }
        
        public static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        public static string MoveBetweenScreensAlternateBody {
            get {
                return ResourceManager.GetString("MoveBetweenScreensAlternateBody", resourceCulture);
            }
        }
        
        public static string MoveBetweenScreensBody {
            get {
                return ResourceManager.GetString("MoveBetweenScreensBody", resourceCulture);
            }
        }
        
        public static string MoveBetweenScreensTitle {
            get {
                return ResourceManager.GetString("MoveBetweenScreensTitle", resourceCulture);
            }
        }
        
        public static string MoveToMyDeviceBody {
            get {
                return ResourceManager.GetString("MoveToMyDeviceBody", resourceCulture);
            }
        }
        
        public static string MoveToMyDeviceTitle {
            get {
                return ResourceManager.GetString("MoveToMyDeviceTitle", resourceCulture);
            }
        }
        
        public static string MoveToRemovableStorageBody {
            get {
                return ResourceManager.GetString("MoveToRemovableStorageBody", resourceCulture);
            }
        }
        
        public static string MoveToRemovableStorageTitle {
            get {
                return ResourceManager.GetString("MoveToRemovableStorageTitle", resourceCulture);
            }
        }
        
        public static string MultipleConsentTitle {
            get {
                return ResourceManager.GetString("MultipleConsentTitle", resourceCulture);
            }
        }
        
        public static string MultipleConsentUpdateDescription {
            get {
                return ResourceManager.GetString("MultipleConsentUpdateDescription", resourceCulture);
            }
        }
        
        public static string MultipleConsentUpdateTitle {
            get {
                return ResourceManager.GetString("MultipleConsentUpdateTitle", resourceCulture);
            }
        }
        
        public static string Music {
            get {
                return ResourceManager.GetString("Music", resourceCulture);
            }
        }
        
        public static string MusicApps {
            get {
                return ResourceManager.GetString("MusicApps", resourceCulture);
            }
        }
        
        public static string MusicFromApps {
            get {
                return ResourceManager.GetString("MusicFromApps", resourceCulture);
            }
        }
        
        public static string MusicHelpBodyMac {
            get {
                return ResourceManager.GetString("MusicHelpBodyMac", resourceCulture);
            }
        }
        
        public static string MusicHelpBodyPC {
            get {
                return ResourceManager.GetString("MusicHelpBodyPC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageBodyMac {
            get {
                return ResourceManager.GetString("MusicHelpPageBodyMac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageBodyPC {
            get {
                return ResourceManager.GetString("MusicHelpPageBodyPC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageCloudFix1Mac {
            get {
                return ResourceManager.GetString("MusicHelpPageCloudFix1Mac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageCloudFix1PC {
            get {
                return ResourceManager.GetString("MusicHelpPageCloudFix1PC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageCloudFix2Mac {
            get {
                return ResourceManager.GetString("MusicHelpPageCloudFix2Mac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageCloudFix2PC {
            get {
                return ResourceManager.GetString("MusicHelpPageCloudFix2PC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDrmFix1Mac {
            get {
                return ResourceManager.GetString("MusicHelpPageDrmFix1Mac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDrmFix2Mac {
            get {
                return ResourceManager.GetString("MusicHelpPageDrmFix2Mac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDrmFix3Mac {
            get {
                return ResourceManager.GetString("MusicHelpPageDrmFix3Mac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDrmMac {
            get {
                return ResourceManager.GetString("MusicHelpPageDrmMac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDupePlaylist1 {
            get {
                return ResourceManager.GetString("MusicHelpPageDupePlaylist1", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDupePlaylist2Mac {
            get {
                return ResourceManager.GetString("MusicHelpPageDupePlaylist2Mac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDupePlaylist2PC {
            get {
                return ResourceManager.GetString("MusicHelpPageDupePlaylist2PC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageDupePlaylistTitle {
            get {
                return ResourceManager.GetString("MusicHelpPageDupePlaylistTitle", resourceCulture);
            }
        }
        
        public static string MusicHelpPageFolderFix1PC {
            get {
                return ResourceManager.GetString("MusicHelpPageFolderFix1PC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageFolderFix2PC {
            get {
                return ResourceManager.GetString("MusicHelpPageFolderFix2PC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageFolderFix3PC {
            get {
                return ResourceManager.GetString("MusicHelpPageFolderFix3PC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageInCloudMac {
            get {
                return ResourceManager.GetString("MusicHelpPageInCloudMac", resourceCulture);
            }
        }
        
        public static string MusicHelpPageInCloudPC {
            get {
                return ResourceManager.GetString("MusicHelpPageInCloudPC", resourceCulture);
            }
        }
        
        public static string MusicHelpPageTitle {
            get {
                return ResourceManager.GetString("MusicHelpPageTitle", resourceCulture);
            }
        }
        
        public static string MusicHelpPageWrongFolderPC {
            get {
                return ResourceManager.GetString("MusicHelpPageWrongFolderPC", resourceCulture);
            }
        }
        
        public static string MusicHelpTitle {
            get {
                return ResourceManager.GetString("MusicHelpTitle", resourceCulture);
            }
        }
        
        public static string MusicLower {
            get {
                return ResourceManager.GetString("MusicLower", resourceCulture);
            }
        }
        
        public static string MyComputer {
            get {
                return ResourceManager.GetString("MyComputer", resourceCulture);
            }
        }
        
        public static string MyDevice {
            get {
                return ResourceManager.GetString("MyDevice", resourceCulture);
            }
        }
        
        public static string MyMaps {
            get {
                return ResourceManager.GetString("MyMaps", resourceCulture);
            }
        }
        
        public static string MyMusic {
            get {
                return ResourceManager.GetString("MyMusic", resourceCulture);
            }
        }
        
        public static string Na {
            get {
                return ResourceManager.GetString("Na", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NavigateMenuBody {
            get {
                return ResourceManager.GetString("NavigateMenuBody", resourceCulture);
            }
        }
        
        public static string NavigateWidgetsBody {
            get {
                return ResourceManager.GetString("NavigateWidgetsBody", resourceCulture);
            }
        }
        
        public static string NavigatingTheMenusBody {
            get {
                return ResourceManager.GetString("NavigatingTheMenusBody", resourceCulture);
            }
        }
        
        public static string NavigatingTheMenusTitle {
            get {
                return ResourceManager.GetString("NavigatingTheMenusTitle", resourceCulture);
            }
        }
        
        public static string NeedConnectAccount {
            get {
                return ResourceManager.GetString("NeedConnectAccount", resourceCulture);
            }
        }
        
        public static string NeedHelpNotification {
            get {
                return ResourceManager.GetString("NeedHelpNotification", resourceCulture);
            }
        }
        
        public static string NeedsDescription {
            get {
                return ResourceManager.GetString("NeedsDescription", resourceCulture);
            }
        }
        
        public static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewChartGuarantee {
            get {
                return ResourceManager.GetString("NewChartGuarantee", resourceCulture);
            }
        }
        
        public static string NewCoursesAndSoftwareAvailable {
            get {
                return ResourceManager.GetString("NewCoursesAndSoftwareAvailable", resourceCulture);
            }
        }
        
        public static string NewCoursesAvailable {
            get {
                return ResourceManager.GetString("NewCoursesAvailable", resourceCulture);
            }
        }
        
        public static string NewDeviceFoundBannerText {
            get {
                return ResourceManager.GetString("NewDeviceFoundBannerText", resourceCulture);
            }
        }
        
        public static string NewDeviceFoundBody {
            get {
                return ResourceManager.GetString("NewDeviceFoundBody", resourceCulture);
            }
        }
        
        public static string NewDeviceFoundHeader {
            get {
                return ResourceManager.GetString("NewDeviceFoundHeader", resourceCulture);
            }
        }
        
        public static string NewMapsAndSoftware {
            get {
                return ResourceManager.GetString("NewMapsAndSoftware", resourceCulture);
            }
        }
        
        public static string NewMapsAvailable {
            get {
                return ResourceManager.GetString("NewMapsAvailable", resourceCulture);
            }
        }
        
        public static string NewPassword {
            get {
                return ResourceManager.GetString("NewPassword", resourceCulture);
            }
        }
        
        public static string NewPricingApplied {
            get {
                return ResourceManager.GetString("NewPricingApplied", resourceCulture);
            }
        }
        
        public static string NewPricingAppliedBody {
            get {
                return ResourceManager.GetString("NewPricingAppliedBody", resourceCulture);
            }
        }
        
        public static string NewSoftwareAvailable {
            get {
                return ResourceManager.GetString("NewSoftwareAvailable", resourceCulture);
            }
        }
        
        public static string NewVersionAvailable {
            get {
                return ResourceManager.GetString("NewVersionAvailable", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string Nickname {
            get {
                return ResourceManager.GetString("Nickname", resourceCulture);
            }
        }
        
        public static string NicknameBody {
            get {
                return ResourceManager.GetString("NicknameBody", resourceCulture);
            }
        }
        
        public static string NicknameBodyGC {
            get {
                return ResourceManager.GetString("NicknameBodyGC", resourceCulture);
            }
        }
        
        public static string NicknameBodyNonGC {
            get {
                return ResourceManager.GetString("NicknameBodyNonGC", resourceCulture);
            }
        }
        
        public static string NicknameDuplicateError {
            get {
                return ResourceManager.GetString("NicknameDuplicateError", resourceCulture);
            }
        }
        
        public static string NicknameErrorBody {
            get {
                return ResourceManager.GetString("NicknameErrorBody", resourceCulture);
            }
        }
        
        public static string NicknameErrorTitle {
            get {
                return ResourceManager.GetString("NicknameErrorTitle", resourceCulture);
            }
        }
        
        public static string NicknameExample {
            get {
                return ResourceManager.GetString("NicknameExample", resourceCulture);
            }
        }
        
        public static string NicknameExampleGC {
            get {
                return ResourceManager.GetString("NicknameExampleGC", resourceCulture);
            }
        }
        
        public static string NicknameExampleNonGC {
            get {
                return ResourceManager.GetString("NicknameExampleNonGC", resourceCulture);
            }
        }
        
        public static string NicknameHeader {
            get {
                return ResourceManager.GetString("NicknameHeader", resourceCulture);
            }
        }
        
        public static string NicknameInvalid {
            get {
                return ResourceManager.GetString("NicknameInvalid", resourceCulture);
            }
        }
        
        public static string NicknameLabel {
            get {
                return ResourceManager.GetString("NicknameLabel", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoAppsMessage {
            get {
                return ResourceManager.GetString("NoAppsMessage", resourceCulture);
            }
        }
        
        public static string NoAppUpdate {
            get {
                return ResourceManager.GetString("NoAppUpdate", resourceCulture);
            }
        }
        
        public static string NoBuyAgain {
            get {
                return ResourceManager.GetString("NoBuyAgain", resourceCulture);
            }
        }
        
        public static string NoCompatibleBackups {
            get {
                return ResourceManager.GetString("NoCompatibleBackups", resourceCulture);
            }
        }
        
        public static string NoCompatibleDevices {
            get {
                return ResourceManager.GetString("NoCompatibleDevices", resourceCulture);
            }
        }
        
        public static string NoCompatibleDevicesBody {
            get {
                return ResourceManager.GetString("NoCompatibleDevicesBody", resourceCulture);
            }
        }
        
        public static string NoCompatibleDevicesNote {
            get {
                return ResourceManager.GetString("NoCompatibleDevicesNote", resourceCulture);
            }
        }
        
        public static string NoCompatibleDevicesOnAccount {
            get {
                return ResourceManager.GetString("NoCompatibleDevicesOnAccount", resourceCulture);
            }
        }
        
        public static string NoCompatibleDevicesPluggedIn {
            get {
                return ResourceManager.GetString("NoCompatibleDevicesPluggedIn", resourceCulture);
            }
        }
        
        public static string NoConsentWarning {
            get {
                return ResourceManager.GetString("NoConsentWarning", resourceCulture);
            }
        }
        
        public static string NoContentForDevice {
            get {
                return ResourceManager.GetString("NoContentForDevice", resourceCulture);
            }
        }
        
        public static string NoDeviceFound {
            get {
                return ResourceManager.GetString("NoDeviceFound", resourceCulture);
            }
        }
        
        public static string NoDevicesFound {
            get {
                return ResourceManager.GetString("NoDevicesFound", resourceCulture);
            }
        }
        
        public static string NoDevicesFoundNoAntStick {
            get {
                return ResourceManager.GetString("NoDevicesFoundNoAntStick", resourceCulture);
            }
        }
        
        public static string NoDevicesFoundUsb {
            get {
                return ResourceManager.GetString("NoDevicesFoundUsb", resourceCulture);
            }
        }
        
        public static string NoDevicesMessage {
            get {
                return ResourceManager.GetString("NoDevicesMessage", resourceCulture);
            }
        }
        
        public static string NoDoNotCancel {
            get {
                return ResourceManager.GetString("NoDoNotCancel", resourceCulture);
            }
        }
        
        public static string NoDownloadableRefunds {
            get {
                return ResourceManager.GetString("NoDownloadableRefunds", resourceCulture);
            }
        }
        
        public static string NoInternet {
            get {
                return ResourceManager.GetString("NoInternet", resourceCulture);
            }
        }
        
        public static string NoMapsInstalled {
            get {
                return ResourceManager.GetString("NoMapsInstalled", resourceCulture);
            }
        }
        
        public static string NoMusicApps {
            get {
                return ResourceManager.GetString("NoMusicApps", resourceCulture);
            }
        }
        
        public static string Non_Subscriptions {
            get {
                return ResourceManager.GetString("Non-Subscriptions", resourceCulture);
            }
        }
        
        public static string NoProductsAvailable {
            get {
                return ResourceManager.GetString("NoProductsAvailable", resourceCulture);
            }
        }
        
        public static string NoProductsAvailableBody {
            get {
                return ResourceManager.GetString("NoProductsAvailableBody", resourceCulture);
            }
        }
        
        public static string NoPurchasesFound {
            get {
                return ResourceManager.GetString("NoPurchasesFound", resourceCulture);
            }
        }
        
        public static string NoSafetyCamerasAvailable {
            get {
                return ResourceManager.GetString("NoSafetyCamerasAvailable", resourceCulture);
            }
        }
        
        public static string NoSafetyCamPurchases {
            get {
                return ResourceManager.GetString("NoSafetyCamPurchases", resourceCulture);
            }
        }
        
        public static string NoSpaceToInstallDlc {
            get {
                return ResourceManager.GetString("NoSpaceToInstallDlc", resourceCulture);
            }
        }
        
        public static string NotActivityTrackerErrorBody {
            get {
                return ResourceManager.GetString("NotActivityTrackerErrorBody", resourceCulture);
            }
        }
        
        public static string NotActivityTrackerErrorTitle {
            get {
                return ResourceManager.GetString("NotActivityTrackerErrorTitle", resourceCulture);
            }
        }
        
        public static string NotAvailableWithSpecialPricing {
            get {
                return ResourceManager.GetString("NotAvailableWithSpecialPricing", resourceCulture);
            }
        }
        
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        public static string NotEnoughFreeSpace {
            get {
                return ResourceManager.GetString("NotEnoughFreeSpace", resourceCulture);
            }
        }
        
        public static string NotEnoughMemoryBody {
            get {
                return ResourceManager.GetString("NotEnoughMemoryBody", resourceCulture);
            }
        }
        
        public static string NotEnoughMemoryTitle {
            get {
                return ResourceManager.GetString("NotEnoughMemoryTitle", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceAvailable {
            get {
                return ResourceManager.GetString("NotEnoughSpaceAvailable", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceAvailableForMap {
            get {
                return ResourceManager.GetString("NotEnoughSpaceAvailableForMap", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceDevice {
            get {
                return ResourceManager.GetString("NotEnoughSpaceDevice", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceForContent {
            get {
                return ResourceManager.GetString("NotEnoughSpaceForContent", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceForRegion {
            get {
                return ResourceManager.GetString("NotEnoughSpaceForRegion", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceOnComputerBody {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnComputerBody", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceOnSdForMap {
            get {
                return ResourceManager.GetString("NotEnoughSpaceOnSdForMap", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceSD {
            get {
                return ResourceManager.GetString("NotEnoughSpaceSD", resourceCulture);
            }
        }
        
        public static string NoThanks {
            get {
                return ResourceManager.GetString("NoThanks", resourceCulture);
            }
        }
        
        public static string NothingFound {
            get {
                return ResourceManager.GetString("NothingFound", resourceCulture);
            }
        }
        
        public static string NothingFoundDescription {
            get {
                return ResourceManager.GetString("NothingFoundDescription", resourceCulture);
            }
        }
        
        public static string NotificationCritical {
            get {
                return ResourceManager.GetString("NotificationCritical", resourceCulture);
            }
        }
        
        public static string NotificationImportant {
            get {
                return ResourceManager.GetString("NotificationImportant", resourceCulture);
            }
        }
        
        public static string NotificationInfo {
            get {
                return ResourceManager.GetString("NotificationInfo", resourceCulture);
            }
        }
        
        public static string Notifications {
            get {
                return ResourceManager.GetString("Notifications", resourceCulture);
            }
        }
        
        public static string NotificationsEmailMissingError {
            get {
                return ResourceManager.GetString("NotificationsEmailMissingError", resourceCulture);
            }
        }
        
        public static string NotificationsRegistrationHeader {
            get {
                return ResourceManager.GetString("NotificationsRegistrationHeader", resourceCulture);
            }
        }
        
        public static string NotificationsRegistrationOption {
            get {
                return ResourceManager.GetString("NotificationsRegistrationOption", resourceCulture);
            }
        }
        
        public static string NotificationUnableToInstall {
            get {
                return ResourceManager.GetString("NotificationUnableToInstall", resourceCulture);
            }
        }
        
        public static string NotificationWeNeedYourHelp {
            get {
                return ResourceManager.GetString("NotificationWeNeedYourHelp", resourceCulture);
            }
        }
        
        public static string NotificationWeNeedYourHelpMap {
            get {
                return ResourceManager.GetString("NotificationWeNeedYourHelpMap", resourceCulture);
            }
        }
        
        public static string NotTheRightDevice {
            get {
                return ResourceManager.GetString("NotTheRightDevice", resourceCulture);
            }
        }
        
        public static string NoUpdatesAvailable {
            get {
                return ResourceManager.GetString("NoUpdatesAvailable", resourceCulture);
            }
        }
        
        public static string November {
            get {
                return ResourceManager.GetString("November", resourceCulture);
            }
        }
        
        public static string October {
            get {
                return ResourceManager.GetString("October", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string OkButton {
            get {
                return ResourceManager.GetString("OkButton", resourceCulture);
            }
        }
        
        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        public static string OnDevice {
            get {
                return ResourceManager.GetString("OnDevice", resourceCulture);
            }
        }
        
        public static string OneAlbum {
            get {
                return ResourceManager.GetString("OneAlbum", resourceCulture);
            }
        }
        
        public static string OneChartHelpTitle {
            get {
                return ResourceManager.GetString("OneChartHelpTitle", resourceCulture);
            }
        }
        
        public static string OneChartMobileLink {
            get {
                return ResourceManager.GetString("OneChartMobileLink", resourceCulture);
            }
        }
        
        public static string OneChartMobileTitle {
            get {
                return ResourceManager.GetString("OneChartMobileTitle", resourceCulture);
            }
        }
        
        public static string OneDay {
            get {
                return ResourceManager.GetString("OneDay", resourceCulture);
            }
        }
        
        public static string OneEpisodeLowercase {
            get {
                return ResourceManager.GetString("OneEpisodeLowercase", resourceCulture);
            }
        }
        
        public static string OneMinuteRemaining {
            get {
                return ResourceManager.GetString("OneMinuteRemaining", resourceCulture);
            }
        }
        
        public static string OneMonth {
            get {
                return ResourceManager.GetString("OneMonth", resourceCulture);
            }
        }
        
        public static string OneSong {
            get {
                return ResourceManager.GetString("OneSong", resourceCulture);
            }
        }
        
        public static string OnetimeDownloadFailed {
            get {
                return ResourceManager.GetString("OnetimeDownloadFailed", resourceCulture);
            }
        }
        
        public static string OneUpdateAvailable {
            get {
                return ResourceManager.GetString("OneUpdateAvailable", resourceCulture);
            }
        }
        
        public static string OnYourDevice {
            get {
                return ResourceManager.GetString("OnYourDevice", resourceCulture);
            }
        }
        
        public static string OpenAppleBooks {
            get {
                return ResourceManager.GetString("OpenAppleBooks", resourceCulture);
            }
        }
        
        public static string OpenAppleMusic {
            get {
                return ResourceManager.GetString("OpenAppleMusic", resourceCulture);
            }
        }
        
        public static string OpenApplePodcasts {
            get {
                return ResourceManager.GetString("OpenApplePodcasts", resourceCulture);
            }
        }
        
        public static string OpeniTunes {
            get {
                return ResourceManager.GetString("OpeniTunes", resourceCulture);
            }
        }
        
        public static string OptionalFormat {
            get {
                return ResourceManager.GetString("OptionalFormat", resourceCulture);
            }
        }
        
        public static string OptionalLanguageFilesEmpty {
            get {
                return ResourceManager.GetString("OptionalLanguageFilesEmpty", resourceCulture);
            }
        }
        
        public static string OptionalUpdateLanguage {
            get {
                return ResourceManager.GetString("OptionalUpdateLanguage", resourceCulture);
            }
        }
        
        public static string OptionalUpdateOther {
            get {
                return ResourceManager.GetString("OptionalUpdateOther", resourceCulture);
            }
        }
        
        public static string OptionalUpdates {
            get {
                return ResourceManager.GetString("OptionalUpdates", resourceCulture);
            }
        }
        
        public static string OptionalUpdatesBody {
            get {
                return ResourceManager.GetString("OptionalUpdatesBody", resourceCulture);
            }
        }
        
        public static string OptionalUpdatesDescription {
            get {
                return ResourceManager.GetString("OptionalUpdatesDescription", resourceCulture);
            }
        }
        
        public static string OptionalUpdatesEmpty {
            get {
                return ResourceManager.GetString("OptionalUpdatesEmpty", resourceCulture);
            }
        }
        
        public static string OptionalUpdatesHeader {
            get {
                return ResourceManager.GetString("OptionalUpdatesHeader", resourceCulture);
            }
        }
        
        public static string OptionalUpdatesLanguage {
            get {
                return ResourceManager.GetString("OptionalUpdatesLanguage", resourceCulture);
            }
        }
        
        public static string OptionalUpdatesOther {
            get {
                return ResourceManager.GetString("OptionalUpdatesOther", resourceCulture);
            }
        }
        
        public static string OptionalUpdatesSpaceError {
            get {
                return ResourceManager.GetString("OptionalUpdatesSpaceError", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string OptOutButton {
            get {
                return ResourceManager.GetString("OptOutButton", resourceCulture);
            }
        }
        
        public static string OrderCouldNotBeProcessed {
            get {
                return ResourceManager.GetString("OrderCouldNotBeProcessed", resourceCulture);
            }
        }
    }
}

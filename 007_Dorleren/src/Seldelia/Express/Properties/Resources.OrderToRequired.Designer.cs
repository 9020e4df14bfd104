namespace Dorleren.Omt.Express.Properties {
    using System;
    
    
    public partial class Resources {
        
        public static string OrderNumberFormat {
            get {
                return ResourceManager.GetString("OrderNumberFormat", resourceCulture);
            }
        }
        
        public static string OrderProblem {
            get {
                return ResourceManager.GetString("OrderProblem", resourceCulture);
            }
        }
        
        public static string OrderProcessingFormat {
            get {
                return ResourceManager.GetString("OrderProcessingFormat", resourceCulture);
            }
        }

        public static string OrderProcessingSentence {
            get {
                return ResourceManager.GetString("OrderProcessingSentence", resourceCulture);
            }
        }

        public static string OrderWasCanceled {
            get {
                return ResourceManager.GetString("OrderWasCanceled", resourceCulture);
            }
        }

        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }

        public static string OtherHelpHubItemLabel {
            get {
                return ResourceManager.GetString("OtherHelpHubItemLabel", resourceCulture);
            }
        }

        public static string OtherInstalled {
            get {
                return ResourceManager.GetString("OtherInstalled", resourceCulture);
            }
        }

        public static string OtherItems {
            get {
                return ResourceManager.GetString("OtherItems", resourceCulture);
            }
        }

        public static string OtherOptions {
            get {
                return ResourceManager.GetString("OtherOptions", resourceCulture);
            }
        }

        public static string OtherVersionRunningHeader {
            get {
                return ResourceManager.GetString("OtherVersionRunningHeader", resourceCulture);
            }
        }
        
        public static string OtherVersionRunningMessage {
            get {
                return ResourceManager.GetString("OtherVersionRunningMessage", resourceCulture);
            }
        }
        
        public static string OtherWaysToRegister {
            get {
                return ResourceManager.GetString("OtherWaysToRegister", resourceCulture);
            }
        }
        
        public static string Overdrive {
            get {
                return ResourceManager.GetString("Overdrive", resourceCulture);
            }
        }
        
        public static string Overnight {
            get {
                return ResourceManager.GetString("Overnight", resourceCulture);
            }
        }
        
        public static string OvernightFormat {
            get {
                return ResourceManager.GetString("OvernightFormat", resourceCulture);
            }
        }
        
        public static string Overnights {
            get {
                return ResourceManager.GetString("Overnights", resourceCulture);
            }
        }
        
        public static string OwnersManual {
            get {
                return ResourceManager.GetString("OwnersManual", resourceCulture);
            }
        }
        
        public static string PaceProStrategy {
            get {
                return ResourceManager.GetString("PaceProStrategy", resourceCulture);
            }
        }
        
        public static string PairingModePedalConfirm {
            get {
                return ResourceManager.GetString("PairingModePedalConfirm", resourceCulture);
            }
        }
        
        public static string PairingModePedalSuccess {
            get {
                return ResourceManager.GetString("PairingModePedalSuccess", resourceCulture);
            }
        }
        
        public static string PairingRequiredEnablePairing {
            get {
                return ResourceManager.GetString("PairingRequiredEnablePairing", resourceCulture);
            }
        }
        
        public static string PairingRequiredTitle {
            get {
                return ResourceManager.GetString("PairingRequiredTitle", resourceCulture);
            }
        }
        
        public static string PairingRequiresAntStick {
            get {
                return ResourceManager.GetString("PairingRequiresAntStick", resourceCulture);
            }
        }
        
        public static string PairPedalsBody {
            get {
                return ResourceManager.GetString("PairPedalsBody", resourceCulture);
            }
        }
        
        public static string PairPedalsTitle {
            get {
                return ResourceManager.GetString("PairPedalsTitle", resourceCulture);
            }
        }
        
        public static string PairYourDeviceBody {
            get {
                return ResourceManager.GetString("PairYourDeviceBody", resourceCulture);
            }
        }
        
        public static string PairYourDeviceTitle {
            get {
                return ResourceManager.GetString("PairYourDeviceTitle", resourceCulture);
            }
        }
        
        public static string PartialFailure {
            get {
                return ResourceManager.GetString("PartialFailure", resourceCulture);
            }
        }
        
        public static string PartialHealthSyncTitle {
            get {
                return ResourceManager.GetString("PartialHealthSyncTitle", resourceCulture);
            }
        }
        
        public static string PartialSyncAction {
            get {
                return ResourceManager.GetString("PartialSyncAction", resourceCulture);
            }
        }
        
        public static string PartialSyncActionUsb {
            get {
                return ResourceManager.GetString("PartialSyncActionUsb", resourceCulture);
            }
        }
        
        public static string PartialSyncActionVivo {
            get {
                return ResourceManager.GetString("PartialSyncActionVivo", resourceCulture);
            }
        }
        
        public static string PartialSyncBody {
            get {
                return ResourceManager.GetString("PartialSyncBody", resourceCulture);
            }
        }
        
        public static string PartialSyncBodyActivityAck {
            get {
                return ResourceManager.GetString("PartialSyncBodyActivityAck", resourceCulture);
            }
        }
        
        public static string PartialSyncBodyAnt {
            get {
                return ResourceManager.GetString("PartialSyncBodyAnt", resourceCulture);
            }
        }
        
        public static string PartialSyncBodyVivo {
            get {
                return ResourceManager.GetString("PartialSyncBodyVivo", resourceCulture);
            }
        }
        
        public static string PartialSyncDownloadTitle {
            get {
                return ResourceManager.GetString("PartialSyncDownloadTitle", resourceCulture);
            }
        }
        
        public static string PartialSyncFilesFailed {
            get {
                return ResourceManager.GetString("PartialSyncFilesFailed", resourceCulture);
            }
        }
        
        public static string PartialSyncTitle {
            get {
                return ResourceManager.GetString("PartialSyncTitle", resourceCulture);
            }
        }
        
        public static string PartialSyncToolTip {
            get {
                return ResourceManager.GetString("PartialSyncToolTip", resourceCulture);
            }
        }
        
        public static string PartialSyncTrayError {
            get {
                return ResourceManager.GetString("PartialSyncTrayError", resourceCulture);
            }
        }
        
        public static string PartialUnauthorizedSyncBody {
            get {
                return ResourceManager.GetString("PartialUnauthorizedSyncBody", resourceCulture);
            }
        }
        
        public static string PartnerAccountExpiredBody {
            get {
                return ResourceManager.GetString("PartnerAccountExpiredBody", resourceCulture);
            }
        }
        
        public static string PartnerAccountExpiredTitle {
            get {
                return ResourceManager.GetString("PartnerAccountExpiredTitle", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PercentComplete {
            get {
                return ResourceManager.GetString("PercentComplete", resourceCulture);
            }
        }
        
        public static string PermissionCommunications {
            get {
                return ResourceManager.GetString("PermissionCommunications", resourceCulture);
            }
        }
        
        public static string PermissionFit {
            get {
                return ResourceManager.GetString("PermissionFit", resourceCulture);
            }
        }
        
        public static string PermissionPositioning {
            get {
                return ResourceManager.GetString("PermissionPositioning", resourceCulture);
            }
        }
        
        public static string PermissionRequires {
            get {
                return ResourceManager.GetString("PermissionRequires", resourceCulture);
            }
        }
        
        public static string Permissions {
            get {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }
        
        public static string PermissionsAllow {
            get {
                return ResourceManager.GetString("PermissionsAllow", resourceCulture);
            }
        }
        
        public static string PermissionSensor {
            get {
                return ResourceManager.GetString("PermissionSensor", resourceCulture);
            }
        }
        
        public static string PermissionsRequired {
            get {
                return ResourceManager.GetString("PermissionsRequired", resourceCulture);
            }
        }
        
        public static string PermissionSteps {
            get {
                return ResourceManager.GetString("PermissionSteps", resourceCulture);
            }
        }
        
        public static string PermissionUserProfile {
            get {
                return ResourceManager.GetString("PermissionUserProfile", resourceCulture);
            }
        }
        
        public static string PersonalData {
            get {
                return ResourceManager.GetString("PersonalData", resourceCulture);
            }
        }
        
        public static string PersonalDataBody {
            get {
                return ResourceManager.GetString("PersonalDataBody", resourceCulture);
            }
        }
        
        public static string PersonalRecords {
            get {
                return ResourceManager.GetString("PersonalRecords", resourceCulture);
            }
        }
        
        public static string Playlists {
            get {
                return ResourceManager.GetString("Playlists", resourceCulture);
            }
        }
        
        public static string PleaseDoNotDisconnect {
            get {
                return ResourceManager.GetString("PleaseDoNotDisconnect", resourceCulture);
            }
        }
        
        public static string PleaseTryAgain {
            get {
                return ResourceManager.GetString("PleaseTryAgain", resourceCulture);
            }
        }
        
        public static string PleaseTryAgainLater {
            get {
                return ResourceManager.GetString("PleaseTryAgainLater", resourceCulture);
            }
        }
        
        public static string PlugInAntContinue {
            get {
                return ResourceManager.GetString("PlugInAntContinue", resourceCulture);
            }
        }
        
        public static string PlugInDevice {
            get {
                return ResourceManager.GetString("PlugInDevice", resourceCulture);
            }
        }
        
        public static string PlugInDeviceAnt {
            get {
                return ResourceManager.GetString("PlugInDeviceAnt", resourceCulture);
            }
        }
        
        public static string PlugInDeviceBody {
            get {
                return ResourceManager.GetString("PlugInDeviceBody", resourceCulture);
            }
        }
        
        public static string PlugInDeviceContinue {
            get {
                return ResourceManager.GetString("PlugInDeviceContinue", resourceCulture);
            }
        }
        
        public static string PlugInDeviceOrAntStick {
            get {
                return ResourceManager.GetString("PlugInDeviceOrAntStick", resourceCulture);
            }
        }
        
        public static string PlugInDeviceTitle {
            get {
                return ResourceManager.GetString("PlugInDeviceTitle", resourceCulture);
            }
        }
        
        public static string PlugInSdCard {
            get {
                return ResourceManager.GetString("PlugInSdCard", resourceCulture);
            }
        }
        
        public static string PlugInSdCardPrepared {
            get {
                return ResourceManager.GetString("PlugInSdCardPrepared", resourceCulture);
            }
        }
        
        public static string Pm {
            get {
                return ResourceManager.GetString("Pm", resourceCulture);
            }
        }
        
        public static string PodcastGenre {
            get {
                return ResourceManager.GetString("PodcastGenre", resourceCulture);
            }
        }
        
        public static string Podcasts {
            get {
                return ResourceManager.GetString("Podcasts", resourceCulture);
            }
        }
        
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        public static string PowerConservation {
            get {
                return ResourceManager.GetString("PowerConservation", resourceCulture);
            }
        }
        
        public static string Preferences {
            get {
                return ResourceManager.GetString("Preferences", resourceCulture);
            }
        }
        
        public static string PreferredActivityTrackerBody {
            get {
                return ResourceManager.GetString("PreferredActivityTrackerBody", resourceCulture);
            }
        }
        
        public static string PreferredActivityTrackerErrorBanner {
            get {
                return ResourceManager.GetString("PreferredActivityTrackerErrorBanner", resourceCulture);
            }
        }
        
        public static string PreferredActivityTrackerHeader {
            get {
                return ResourceManager.GetString("PreferredActivityTrackerHeader", resourceCulture);
            }
        }
        
        public static string PrepareCourses {
            get {
                return ResourceManager.GetString("PrepareCourses", resourceCulture);
            }
        }
        
        public static string PrepareFirstMap {
            get {
                return ResourceManager.GetString("PrepareFirstMap", resourceCulture);
            }
        }
        
        public static string PrepareMap {
            get {
                return ResourceManager.GetString("PrepareMap", resourceCulture);
            }
        }
        
        public static string PrepareMapsTitleFormat {
            get {
                return ResourceManager.GetString("PrepareMapsTitleFormat", resourceCulture);
            }
        }
        
        public static string PrepareSecondMap {
            get {
                return ResourceManager.GetString("PrepareSecondMap", resourceCulture);
            }
        }
        
        public static string PreparingCourseUpdates {
            get {
                return ResourceManager.GetString("PreparingCourseUpdates", resourceCulture);
            }
        }
        
        public static string PreparingDevice {
            get {
                return ResourceManager.GetString("PreparingDevice", resourceCulture);
            }
        }
        
        public static string PreparingForMapUpdate {
            get {
                return ResourceManager.GetString("PreparingForMapUpdate", resourceCulture);
            }
        }
        
        public static string PreparingMediaTitle {
            get {
                return ResourceManager.GetString("PreparingMediaTitle", resourceCulture);
            }
        }

        public static string PreparingSoftwareTitle {
            get {
                return ResourceManager.GetString("PreparingSoftwareTitle", resourceCulture);
            }
        }
        
        public static string PreviouslyPairedDeviceBody {
            get {
                return ResourceManager.GetString("PreviouslyPairedDeviceBody", resourceCulture);
            }
        }
        
        public static string PreviouslyPairedDeviceTitle {
            get {
                return ResourceManager.GetString("PreviouslyPairedDeviceTitle", resourceCulture);
            }
        }
        
        public static string PricesAndPaymentOptionsBody {
            get {
                return ResourceManager.GetString("PricesAndPaymentOptionsBody", resourceCulture);
            }
        }
        
        public static string PricesAndPaymentOptionsTitle {
            get {
                return ResourceManager.GetString("PricesAndPaymentOptionsTitle", resourceCulture);
            }
        }
        
        public static string PricingNotAvailable {
            get {
                return ResourceManager.GetString("PricingNotAvailable", resourceCulture);
            }
        }
        
        public static string PricingNotAvailableBody {
            get {
                return ResourceManager.GetString("PricingNotAvailableBody", resourceCulture);
            }
        }
        
        public static string PricingNotAvailableMarineBody {
            get {
                return ResourceManager.GetString("PricingNotAvailableMarineBody", resourceCulture);
            }
        }
        
        public static string PrimaryTrainingDeviceBody {
            get {
                return ResourceManager.GetString("PrimaryTrainingDeviceBody", resourceCulture);
            }
        }
        
        public static string PrimaryTrainingDeviceTitle {
            get {
                return ResourceManager.GetString("PrimaryTrainingDeviceTitle", resourceCulture);
            }
        }
        
        public static string PrimaryWearableBody {
            get {
                return ResourceManager.GetString("PrimaryWearableBody", resourceCulture);
            }
        }
        
        public static string PrimaryWearableTitle {
            get {
                return ResourceManager.GetString("PrimaryWearableTitle", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string PrivacyStatementLink {
            get {
                return ResourceManager.GetString("PrivacyStatementLink", resourceCulture);
            }
        }
        
        public static string PrivacyUpdated {
            get {
                return ResourceManager.GetString("PrivacyUpdated", resourceCulture);
            }
        }
        
        public static string Proceed {
            get {
                return ResourceManager.GetString("Proceed", resourceCulture);
            }
        }
        
        public static string Processing {
            get {
                return ResourceManager.GetString("Processing", resourceCulture);
            }
        }
        
        public static string ProcessingDescription {
            get {
                return ResourceManager.GetString("ProcessingDescription", resourceCulture);
            }
        }
        
        public static string ProductKeyInvalid {
            get {
                return ResourceManager.GetString("ProductKeyInvalid", resourceCulture);
            }
        }
        
        public static string ProductKeyValidConfirm {
            get {
                return ResourceManager.GetString("ProductKeyValidConfirm", resourceCulture);
            }
        }
        
        public static string ProductKeyValidNoLogs {
            get {
                return ResourceManager.GetString("ProductKeyValidNoLogs", resourceCulture);
            }
        }
        
        public static string ProductsFound {
            get {
                return ResourceManager.GetString("ProductsFound", resourceCulture);
            }
        }
        
        public static string ProductsRegistered {
            get {
                return ResourceManager.GetString("ProductsRegistered", resourceCulture);
            }
        }
        
        public static string ProductUnlockedToDevices {
            get {
                return ResourceManager.GetString("ProductUnlockedToDevices", resourceCulture);
            }
        }
        
        public static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }
        
        public static string Proxy {
            get {
                return ResourceManager.GetString("Proxy", resourceCulture);
            }
        }
        
        public static string ProxySettings {
            get {
                return ResourceManager.GetString("ProxySettings", resourceCulture);
            }
        }
        
        public static string PurchaseActivated {
            get {
                return ResourceManager.GetString("PurchaseActivated", resourceCulture);
            }
        }
        
        public static string PurchaseAntStickInstructions {
            get {
                return ResourceManager.GetString("PurchaseAntStickInstructions", resourceCulture);
            }
        }
        
        public static string Purchased {
            get {
                return ResourceManager.GetString("Purchased", resourceCulture);
            }
        }
        
        public static string PurchasedContent {
            get {
                return ResourceManager.GetString("PurchasedContent", resourceCulture);
            }
        }
        
        public static string PurchaseMultiUpdateHeader {
            get {
                return ResourceManager.GetString("PurchaseMultiUpdateHeader", resourceCulture);
            }
        }
        
        public static string PurchasesFound {
            get {
                return ResourceManager.GetString("PurchasesFound", resourceCulture);
            }
        }
        
        public static string PurchasesFoundCompatible {
            get {
                return ResourceManager.GetString("PurchasesFoundCompatible", resourceCulture);
            }
        }
        
        public static string PurchaseUpdateDescription {
            get {
                return ResourceManager.GetString("PurchaseUpdateDescription", resourceCulture);
            }
        }
        
        public static string PurchaseUpdateHeader {
            get {
                return ResourceManager.GetString("PurchaseUpdateHeader", resourceCulture);
            }
        }
        
        public static string Purchasing {
            get {
                return ResourceManager.GetString("Purchasing", resourceCulture);
            }
        }
        
        public static string QuestionText {
            get {
                return ResourceManager.GetString("QuestionText", resourceCulture);
            }
        }
        
        public static string Queued {
            get {
                return ResourceManager.GetString("Queued", resourceCulture);
            }
        }
        
        public static string QueuedDescription {
            get {
                return ResourceManager.GetString("QueuedDescription", resourceCulture);
            }
        }
        
        public static string QueuedToRun {
            get {
                return ResourceManager.GetString("QueuedToRun", resourceCulture);
            }
        }
        
        public static string QueuePodTitle {
            get {
                return ResourceManager.GetString("QueuePodTitle", resourceCulture);
            }
        }
        
        public static string QuickHomeScreenBody {
            get {
                return ResourceManager.GetString("QuickHomeScreenBody", resourceCulture);
            }
        }
        
        public static string QuickHomeScreenTitle {
            get {
                return ResourceManager.GetString("QuickHomeScreenTitle", resourceCulture);
            }
        }
        
        public static string Quit {
            get {
                return ResourceManager.GetString("Quit", resourceCulture);
            }
        }
        
        public static string QuitButton {
            get {
                return ResourceManager.GetString("QuitButton", resourceCulture);
            }
        }
        
        public static string QuitConfirmMessage {
            get {
                return ResourceManager.GetString("QuitConfirmMessage", resourceCulture);
            }
        }
        
        public static string QuitConfirmTitle {
            get {
                return ResourceManager.GetString("QuitConfirmTitle", resourceCulture);
            }
        }
        
        public static string Rate {
            get {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }
        
        public static string RawData {
            get {
                return ResourceManager.GetString("RawData", resourceCulture);
            }
        }
        
        public static string ReadAndAgreeTermsOfUse {
            get {
                return ResourceManager.GetString("ReadAndAgreeTermsOfUse", resourceCulture);
            }
        }
        
        public static string ReadingDeviceInformation {
            get {
                return ResourceManager.GetString("ReadingDeviceInformation", resourceCulture);
            }
        }
        
        public static string ReadingMemoryCard {
            get {
                return ResourceManager.GetString("ReadingMemoryCard", resourceCulture);
            }
        }
        
        public static string ReadMore {
            get {
                return ResourceManager.GetString("ReadMore", resourceCulture);
            }
        }
        
        public static string ReadOnForTips {
            get {
                return ResourceManager.GetString("ReadOnForTips", resourceCulture);
            }
        }
        
        public static string ReadyToActivate {
            get {
                return ResourceManager.GetString("ReadyToActivate", resourceCulture);
            }
        }
        
        public static string ReadyToApplyChanges {
            get {
                return ResourceManager.GetString("ReadyToApplyChanges", resourceCulture);
            }
        }
        
        public static string ReadyToDownloadHeader {
            get {
                return ResourceManager.GetString("ReadyToDownloadHeader", resourceCulture);
            }
        }
        
        public static string ReadyToInstall {
            get {
                return ResourceManager.GetString("ReadyToInstall", resourceCulture);
            }
        }
        
        public static string ReadyToInstallHeader {
            get {
                return ResourceManager.GetString("ReadyToInstallHeader", resourceCulture);
            }
        }
        
        public static string ReadyToUpdate {
            get {
                return ResourceManager.GetString("ReadyToUpdate", resourceCulture);
            }
        }
        
        public static string RearrangeActivities {
            get {
                return ResourceManager.GetString("RearrangeActivities", resourceCulture);
            }
        }
        
        public static string RearrangeActivitiesBody {
            get {
                return ResourceManager.GetString("RearrangeActivitiesBody", resourceCulture);
            }
        }
        
        public static string RearrangeApplications {
            get {
                return ResourceManager.GetString("RearrangeApplications", resourceCulture);
            }
        }
        
        public static string RearrangeAppsBody {
            get {
                return ResourceManager.GetString("RearrangeAppsBody", resourceCulture);
            }
        }
        
        public static string RearrangeGlances {
            get {
                return ResourceManager.GetString("RearrangeGlances", resourceCulture);
            }
        }
        
        public static string RearrangeGlancesBody {
            get {
                return ResourceManager.GetString("RearrangeGlancesBody", resourceCulture);
            }
        }
        
        public static string RearrangeWidgets {
            get {
                return ResourceManager.GetString("RearrangeWidgets", resourceCulture);
            }
        }
        
        public static string RearrangeWidgetsBody {
            get {
                return ResourceManager.GetString("RearrangeWidgetsBody", resourceCulture);
            }
        }
        
        public static string Recommended {
            get {
                return ResourceManager.GetString("Recommended", resourceCulture);
            }
        }
        
        public static string ReconnectDevice {
            get {
                return ResourceManager.GetString("ReconnectDevice", resourceCulture);
            }
        }
        
        public static string ReconnectDeviceBody {
            get {
                return ResourceManager.GetString("ReconnectDeviceBody", resourceCulture);
            }
        }
        
        public static string ReconnectDeviceHeader {
            get {
                return ResourceManager.GetString("ReconnectDeviceHeader", resourceCulture);
            }
        }
        
        public static string Redeem {
            get {
                return ResourceManager.GetString("Redeem", resourceCulture);
            }
        }
        
        public static string RedeemAlreadyOwnBody {
            get {
                return ResourceManager.GetString("RedeemAlreadyOwnBody", resourceCulture);
            }
        }
        
        public static string RedeemAPurchase {
            get {
                return ResourceManager.GetString("RedeemAPurchase", resourceCulture);
            }
        }
        
        public static string RedeemBy {
            get {
                return ResourceManager.GetString("RedeemBy", resourceCulture);
            }
        }
        
        public static string RedeemNotFreeBody {
            get {
                return ResourceManager.GetString("RedeemNotFreeBody", resourceCulture);
            }
        }
        
        public static string RedeemNotFreeTitle {
            get {
                return ResourceManager.GetString("RedeemNotFreeTitle", resourceCulture);
            }
        }
        
        public static string RedeemOnlinePurchase {
            get {
                return ResourceManager.GetString("RedeemOnlinePurchase", resourceCulture);
            }
        }
        
        public static string RedeemProductTitle {
            get {
                return ResourceManager.GetString("RedeemProductTitle", resourceCulture);
            }
        }
        
        public static string ReenterPasswordBody {
            get {
                return ResourceManager.GetString("ReenterPasswordBody", resourceCulture);
            }
        }
        
        public static string ReenterPasswordTitle {
            get {
                return ResourceManager.GetString("ReenterPasswordTitle", resourceCulture);
            }
        }
        
        public static string ReformatBody {
            get {
                return ResourceManager.GetString("ReformatBody", resourceCulture);
            }
        }
        
        public static string ReformatTitle {
            get {
                return ResourceManager.GetString("ReformatTitle", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RefreshLibrary {
            get {
                return ResourceManager.GetString("RefreshLibrary", resourceCulture);
            }
        }
        
        public static string RefreshToCheckForUpdates {
            get {
                return ResourceManager.GetString("RefreshToCheckForUpdates", resourceCulture);
            }
        }
        
        public static string RefreshToViewContent {
            get {
                return ResourceManager.GetString("RefreshToViewContent", resourceCulture);
            }
        }
        
        public static string RefreshToViewYourDevices {
            get {
                return ResourceManager.GetString("RefreshToViewYourDevices", resourceCulture);
            }
        }
        
        public static string RegionContent {
            get {
                return ResourceManager.GetString("RegionContent", resourceCulture);
            }
        }
        
        public static string RegionSelectHeader {
            get {
                return ResourceManager.GetString("RegionSelectHeader", resourceCulture);
            }
        }
        
        public static string RegisterChartError {
            get {
                return ResourceManager.GetString("RegisterChartError", resourceCulture);
            }
        }
        
        public static string RegisterDeviceEnterValidEmail {
            get {
                return ResourceManager.GetString("RegisterDeviceEnterValidEmail", resourceCulture);
            }
        }
        
        public static string RegisterDeviceError {
            get {
                return ResourceManager.GetString("RegisterDeviceError", resourceCulture);
            }
        }
        
        public static string RegisteredDevices {
            get {
                return ResourceManager.GetString("RegisteredDevices", resourceCulture);
            }
        }
        
        public static string RegisteredLabel {
            get {
                return ResourceManager.GetString("RegisteredLabel", resourceCulture);
            }
        }
        
        public static string RegisterOnline {
            get {
                return ResourceManager.GetString("RegisterOnline", resourceCulture);
            }
        }
        
        public static string RegisterThisDevice {
            get {
                return ResourceManager.GetString("RegisterThisDevice", resourceCulture);
            }
        }
        
        public static string RegistrationComplete {
            get {
                return ResourceManager.GetString("RegistrationComplete", resourceCulture);
            }
        }
        
        public static string Reinstall {
            get {
                return ResourceManager.GetString("Reinstall", resourceCulture);
            }
        }
        
        public static string ReinstallCourses {
            get {
                return ResourceManager.GetString("ReinstallCourses", resourceCulture);
            }
        }
        
        public static string ReinstallCoursesBody {
            get {
                return ResourceManager.GetString("ReinstallCoursesBody", resourceCulture);
            }
        }
        
        public static string ReinstallDescription {
            get {
                return ResourceManager.GetString("ReinstallDescription", resourceCulture);
            }
        }
        
        public static string ReinstallMap {
            get {
                return ResourceManager.GetString("ReinstallMap", resourceCulture);
            }
        }
        
        public static string ReinstallMapBody {
            get {
                return ResourceManager.GetString("ReinstallMapBody", resourceCulture);
            }
        }
        
        public static string ReinstallOrChangeMaps {
            get {
                return ResourceManager.GetString("ReinstallOrChangeMaps", resourceCulture);
            }
        }
        
        public static string RemainingSpace {
            get {
                return ResourceManager.GetString("RemainingSpace", resourceCulture);
            }
        }
        
        public static string RemainingSpaceFleet {
            get {
                return ResourceManager.GetString("RemainingSpaceFleet", resourceCulture);
            }
        }
        
        public static string RemountDescription {
            get {
                return ResourceManager.GetString("RemountDescription", resourceCulture);
            }
        }
        
        public static string RemovableStorage {
            get {
                return ResourceManager.GetString("RemovableStorage", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string Removed {
            get {
                return ResourceManager.GetString("Removed", resourceCulture);
            }
        }
        
        public static string RemoveDeviceAndBackupsBody {
            get {
                return ResourceManager.GetString("RemoveDeviceAndBackupsBody", resourceCulture);
            }
        }
        
        public static string RemoveDeviceBackupBody {
            get {
                return ResourceManager.GetString("RemoveDeviceBackupBody", resourceCulture);
            }
        }
        
        public static string RemoveDeviceBackupTitle {
            get {
                return ResourceManager.GetString("RemoveDeviceBackupTitle", resourceCulture);
            }
        }
        
        public static string RemoveDeviceBody {
            get {
                return ResourceManager.GetString("RemoveDeviceBody", resourceCulture);
            }
        }
        
        public static string RemoveDeviceFromConnectBody {
            get {
                return ResourceManager.GetString("RemoveDeviceFromConnectBody", resourceCulture);
            }
        }
        
        public static string RemoveDeviceFromListBody {
            get {
                return ResourceManager.GetString("RemoveDeviceFromListBody", resourceCulture);
            }
        }
        
        public static string RemoveFromConnect {
            get {
                return ResourceManager.GetString("RemoveFromConnect", resourceCulture);
            }
        }
        
        public static string RemoveFromDevice {
            get {
                return ResourceManager.GetString("RemoveFromDevice", resourceCulture);
            }
        }
        
        public static string RemoveFromExpress {
            get {
                return ResourceManager.GetString("RemoveFromExpress", resourceCulture);
            }
        }
        
        public static string RemoveFromLibrary {
            get {
                return ResourceManager.GetString("RemoveFromLibrary", resourceCulture);
            }
        }
        
        public static string RemoveFromQueue {
            get {
                return ResourceManager.GetString("RemoveFromQueue", resourceCulture);
            }
        }
        
        public static string RemoveMediaFromComputer {
            get {
                return ResourceManager.GetString("RemoveMediaFromComputer", resourceCulture);
            }
        }
        
        public static string RemoveVesselBody {
            get {
                return ResourceManager.GetString("RemoveVesselBody", resourceCulture);
            }
        }
        
        public static string RemoveVesselDeviceList {
            get {
                return ResourceManager.GetString("RemoveVesselDeviceList", resourceCulture);
            }
        }
        
        public static string RemovingFile {
            get {
                return ResourceManager.GetString("RemovingFile", resourceCulture);
            }
        }
        
        public static string RemovingFiles {
            get {
                return ResourceManager.GetString("RemovingFiles", resourceCulture);
            }
        }
        
        public static string Renew {
            get {
                return ResourceManager.GetString("Renew", resourceCulture);
            }
        }
        
        public static string Reopen {
            get {
                return ResourceManager.GetString("Reopen", resourceCulture);
            }
        }
        
        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        public static string ReplaceBatteryMessage {
            get {
                return ResourceManager.GetString("ReplaceBatteryMessage", resourceCulture);
            }
        }
        
        public static string ReplaceBatteryMessageOwnersManual {
            get {
                return ResourceManager.GetString("ReplaceBatteryMessageOwnersManual", resourceCulture);
            }
        }
        
        public static string ReplaceYourBatteries {
            get {
                return ResourceManager.GetString("ReplaceYourBatteries", resourceCulture);
            }
        }
        
        public static string ReplaceYourBattery {
            get {
                return ResourceManager.GetString("ReplaceYourBattery", resourceCulture);
            }
        }
        
        public static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        public static string ReportDetails {
            get {
                return ResourceManager.GetString("ReportDetails", resourceCulture);
            }
        }
        
        public static string ReportFailedToSendBody {
            get {
                return ResourceManager.GetString("ReportFailedToSendBody", resourceCulture);
            }
        }
        
        public static string ReportFailedToSendTitle {
            get {
                return ResourceManager.GetString("ReportFailedToSendTitle", resourceCulture);
            }
        }
        
        public static string ReportsNotFound {
            get {
                return ResourceManager.GetString("ReportsNotFound", resourceCulture);
            }
        }
        
        public static string RequiredUpdates {
            get {
                return ResourceManager.GetString("RequiredUpdates", resourceCulture);
            }
        }
        
        public static string RequiredUpdateText {
            get {
                return ResourceManager.GetString("RequiredUpdateText", resourceCulture);
            }
        }
    }
}

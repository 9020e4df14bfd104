namespace Dorleren.Omt.Express.Properties {
    public partial class Resources {

        public static string ViewAllProductsFound {
            get {
                return ResourceManager.GetString("ViewAllProductsFound", resourceCulture);
            }
        }

        public static string ViewCharts {
            get {
                return ResourceManager.GetString("ViewCharts", resourceCulture);
            }
        }

        public static string ViewCoverageDetails {
            get {
                return ResourceManager.GetString("ViewCoverageDetails", resourceCulture);
            }
        }
        
        public static string ViewDetails {
            get {
                return ResourceManager.GetString("ViewDetails", resourceCulture);
            }
        }

        public static string ViewInAppStore {
            get {
                return ResourceManager.GetString("ViewInAppStore", resourceCulture);
            }
        }
        
        public static string ViewOrder {
            get {
                return ResourceManager.GetString("ViewOrder", resourceCulture);
            }
        }
        
        public static string ViewPurchasedList {
            get {
                return ResourceManager.GetString("ViewPurchasedList", resourceCulture);
            }
        }
        
        public static string ViewSoundLibrary {
            get {
                return ResourceManager.GetString("ViewSoundLibrary", resourceCulture);
            }
        }
        
        public static string VirbEditDescription {
            get {
                return ResourceManager.GetString("VirbEditDescription", resourceCulture);
            }
        }
        
        public static string VisitStoreForMusicApps {
            get {
                return ResourceManager.GetString("VisitStoreForMusicApps", resourceCulture);
            }
        }

        public static string Vivoactive {
            get {
                return ResourceManager.GetString("Vivoactive", resourceCulture);
            }
        }
        
        public static string VivoactiveChina {
            get {
                return ResourceManager.GetString("VivoactiveChina", resourceCulture);
            }
        }
        
        public static string Vivofit {
            get {
                return ResourceManager.GetString("Vivofit", resourceCulture);
            }
        }

        public static string VivofitPairingHelp {
            get {
                return ResourceManager.GetString("VivofitPairingHelp", resourceCulture);
            }
        }
        
        public static string Vivoki {
            get {
                return ResourceManager.GetString("Vivoki", resourceCulture);
            }
        }
        
        public static string Vivomove {
            get {
                return ResourceManager.GetString("Vivomove", resourceCulture);
            }
        }
        
        public static string VivomoveChina {
            get {
                return ResourceManager.GetString("VivomoveChina", resourceCulture);
            }
        }
        
        public static string VivomoveHR {
            get {
                return ResourceManager.GetString("VivomoveHR", resourceCulture);
            }
        }

        public static string VivomovePairingHelp {
            get {
                return ResourceManager.GetString("VivomovePairingHelp", resourceCulture);
            }
        }
        
        public static string VivoSeries {
            get {
                return ResourceManager.GetString("VivoSeries", resourceCulture);
            }
        }

        public static string Vivosmart {
            get {
                return ResourceManager.GetString("Vivosmart", resourceCulture);
            }
        }
        
        public static string Vivosport {
            get {
                return ResourceManager.GetString("Vivosport", resourceCulture);
            }
        }

        public static string Voice {
            get {
                return ResourceManager.GetString("Voice", resourceCulture);
            }
        }

        public static string Voices {
            get {
                return ResourceManager.GetString("Voices", resourceCulture);
            }
        }

        public static string WaitAMoment {
            get {
                return ResourceManager.GetString("WaitAMoment", resourceCulture);
            }
        }
        
        public static string WaitedTooLongForService {
            get {
                return ResourceManager.GetString("WaitedTooLongForService", resourceCulture);
            }
        }
        
        public static string WaitedTooLongForServiceMessage {
            get {
                return ResourceManager.GetString("WaitedTooLongForServiceMessage", resourceCulture);
            }
        }
        
        public static string WaitingForDevice {
            get {
                return ResourceManager.GetString("WaitingForDevice", resourceCulture);
            }
        }
        
        public static string WaitingForOthers {
            get {
                return ResourceManager.GetString("WaitingForOthers", resourceCulture);
            }
        }

        public static string WaitingToPlugIn {
            get {
                return ResourceManager.GetString("WaitingToPlugIn", resourceCulture);
            }
        }
        
        public static string WaitToConfirm {
            get {
                return ResourceManager.GetString("WaitToConfirm", resourceCulture);
            }
        }
        
        public static string WaitToPair {
            get {
                return ResourceManager.GetString("WaitToPair", resourceCulture);
            }
        }
        
        public static string WakeUpTheWatchBody {
            get {
                return ResourceManager.GetString("WakeUpTheWatchBody", resourceCulture);
            }
        }
        
        public static string WakeUpTheWatchTitle {
            get {
                return ResourceManager.GetString("WakeUpTheWatchTitle", resourceCulture);
            }
        }
        
        public static string WatchApp {
            get {
                return ResourceManager.GetString("WatchApp", resourceCulture);
            }
        }
        
        public static string WatchFace {
            get {
                return ResourceManager.GetString("WatchFace", resourceCulture);
            }
        }

        public static string WatchFaces {
            get {
                return ResourceManager.GetString("WatchFaces", resourceCulture);
            }
        }
        
        public static string WatchFacesLower {
            get {
                return ResourceManager.GetString("WatchFacesLower", resourceCulture);
            }
        }
        
        public static string WebInstallInterrogatorBody {
            get {
                return ResourceManager.GetString("WebInstallInterrogatorBody", resourceCulture);
            }
        }

        public static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }

        public static string Weekdays {
            get {
                return ResourceManager.GetString("Weekdays", resourceCulture);
            }
        }

        public static string Weekends {
            get {
                return ResourceManager.GetString("Weekends", resourceCulture);
            }
        }

        public static string Weight {
            get {
                return ResourceManager.GetString("Weight", resourceCulture);
            }
        }

        public static string WelcomeBanner {
            get {
                return ResourceManager.GetString("WelcomeBanner", resourceCulture);
            }
        }
        
        public static string WelcomeBannerLink {
            get {
                return ResourceManager.GetString("WelcomeBannerLink", resourceCulture);
            }
        }
        
        public static string WelcomeFirstTimeBody {
            get {
                return ResourceManager.GetString("WelcomeFirstTimeBody", resourceCulture);
            }
        }
        
        public static string WelcomeMessage {
            get {
                return ResourceManager.GetString("WelcomeMessage", resourceCulture);
            }
        }
        
        public static string WellnessActivityHigh {
            get {
                return ResourceManager.GetString("WellnessActivityHigh", resourceCulture);
            }
        }

        public static string WellnessActivityLevel {
            get {
                return ResourceManager.GetString("WellnessActivityLevel", resourceCulture);
            }
        }

        public static string WellnessActivityLevelSelect {
            get {
                return ResourceManager.GetString("WellnessActivityLevelSelect", resourceCulture);
            }
        }

        public static string WellnessActivityLow {
            get {
                return ResourceManager.GetString("WellnessActivityLow", resourceCulture);
            }
        }

        public static string WellnessActivityMedium {
            get {
                return ResourceManager.GetString("WellnessActivityMedium", resourceCulture);
            }
        }

        public static string WellnessBirthday {
            get {
                return ResourceManager.GetString("WellnessBirthday", resourceCulture);
            }
        }
        
        public static string WellnessBody {
            get {
                return ResourceManager.GetString("WellnessBody", resourceCulture);
            }
        }

        public static string WellnessCentimeters {
            get {
                return ResourceManager.GetString("WellnessCentimeters", resourceCulture);
            }
        }
        
        public static string WellnessCentimetersAbbreviation {
            get {
                return ResourceManager.GetString("WellnessCentimetersAbbreviation", resourceCulture);
            }
        }

        public static string WellnessData {
            get {
                return ResourceManager.GetString("WellnessData", resourceCulture);
            }
        }

        public static string WellnessDay {
            get {
                return ResourceManager.GetString("WellnessDay", resourceCulture);
            }
        }
        
        public static string WellnessDeviceLanguage {
            get {
                return ResourceManager.GetString("WellnessDeviceLanguage", resourceCulture);
            }
        }
        
        public static string WellnessFeet {
            get {
                return ResourceManager.GetString("WellnessFeet", resourceCulture);
            }
        }
        
        public static string WellnessFeetAbbreviation {
            get {
                return ResourceManager.GetString("WellnessFeetAbbreviation", resourceCulture);
            }
        }

        public static string WellnessFemale {
            get {
                return ResourceManager.GetString("WellnessFemale", resourceCulture);
            }
        }

        public static string WellnessGender {
            get {
                return ResourceManager.GetString("WellnessGender", resourceCulture);
            }
        }
        
        public static string WellnessHeader {
            get {
                return ResourceManager.GetString("WellnessHeader", resourceCulture);
            }
        }

        public static string WellnessHeight {
            get {
                return ResourceManager.GetString("WellnessHeight", resourceCulture);
            }
        }

        public static string WellnessInches {
            get {
                return ResourceManager.GetString("WellnessInches", resourceCulture);
            }
        }
        
        public static string WellnessInchesAbbreviation {
            get {
                return ResourceManager.GetString("WellnessInchesAbbreviation", resourceCulture);
            }
        }
        
        public static string WellnessInvalid {
            get {
                return ResourceManager.GetString("WellnessInvalid", resourceCulture);
            }
        }
        
        public static string WellnessInvalidHeight {
            get {
                return ResourceManager.GetString("WellnessInvalidHeight", resourceCulture);
            }
        }
        
        public static string WellnessInvalidWeight {
            get {
                return ResourceManager.GetString("WellnessInvalidWeight", resourceCulture);
            }
        }
        
        public static string WellnessKilograms {
            get {
                return ResourceManager.GetString("WellnessKilograms", resourceCulture);
            }
        }
        
        public static string WellnessKilogramsAbbreviation {
            get {
                return ResourceManager.GetString("WellnessKilogramsAbbreviation", resourceCulture);
            }
        }

        public static string WellnessLeft {
            get {
                return ResourceManager.GetString("WellnessLeft", resourceCulture);
            }
        }

        public static string WellnessMale {
            get {
                return ResourceManager.GetString("WellnessMale", resourceCulture);
            }
        }
        
        public static string WellnessMeters {
            get {
                return ResourceManager.GetString("WellnessMeters", resourceCulture);
            }
        }
        
        public static string WellnessMonth {
            get {
                return ResourceManager.GetString("WellnessMonth", resourceCulture);
            }
        }

        public static string WellnessNormalSleep {
            get {
                return ResourceManager.GetString("WellnessNormalSleep", resourceCulture);
            }
        }

        public static string WellnessNormalWake {
            get {
                return ResourceManager.GetString("WellnessNormalWake", resourceCulture);
            }
        }
        
        public static string WellnessPounds {
            get {
                return ResourceManager.GetString("WellnessPounds", resourceCulture);
            }
        }
        
        public static string WellnessPoundsAbbreviation {
            get {
                return ResourceManager.GetString("WellnessPoundsAbbreviation", resourceCulture);
            }
        }
        
        public static string WellnessRequiredField {
            get {
                return ResourceManager.GetString("WellnessRequiredField", resourceCulture);
            }
        }
        
        public static string WellnessRight {
            get {
                return ResourceManager.GetString("WellnessRight", resourceCulture);
            }
        }
        
        public static string WellnessScreenOrientation {
            get {
                return ResourceManager.GetString("WellnessScreenOrientation", resourceCulture);
            }
        }
        
        public static string WellnessSelectGender {
            get {
                return ResourceManager.GetString("WellnessSelectGender", resourceCulture);
            }
        }

        public static string WellnessTimeFormat {
            get {
                return ResourceManager.GetString("WellnessTimeFormat", resourceCulture);
            }
        }
        
        public static string WellnessTwelveHour {
            get {
                return ResourceManager.GetString("WellnessTwelveHour", resourceCulture);
            }
        }

        public static string WellnessTwentyFourHour {
            get {
                return ResourceManager.GetString("WellnessTwentyFourHour", resourceCulture);
            }
        }
        
        public static string WellnessUnitPrefMetric {
            get {
                return ResourceManager.GetString("WellnessUnitPrefMetric", resourceCulture);
            }
        }

        public static string WellnessUnitPrefStatute {
            get {
                return ResourceManager.GetString("WellnessUnitPrefStatute", resourceCulture);
            }
        }

        public static string WellnessUnitPrefStatuteUK {
            get {
                return ResourceManager.GetString("WellnessUnitPrefStatuteUK", resourceCulture);
            }
        }
        
        public static string WellnessUnitPrefTitle {
            get {
                return ResourceManager.GetString("WellnessUnitPrefTitle", resourceCulture);
            }
        }
        
        public static string WellnessWeight {
            get {
                return ResourceManager.GetString("WellnessWeight", resourceCulture);
            }
        }
        
        public static string WellnessYear {
            get {
                return ResourceManager.GetString("WellnessYear", resourceCulture);
            }
        }
        
        public static string WhereToInstallContent {
            get {
                return ResourceManager.GetString("WhereToInstallContent", resourceCulture);
            }
        }
        
        public static string WhereToInstallThis {
            get {
                return ResourceManager.GetString("WhereToInstallThis", resourceCulture);
            }
        }
        
        public static string WhyProfileBody {
            get {
                return ResourceManager.GetString("WhyProfileBody", resourceCulture);
            }
        }
        
        public static string WhyProfileLabel {
            get {
                return ResourceManager.GetString("WhyProfileLabel", resourceCulture);
            }
        }
        
        public static string Widget {
            get {
                return ResourceManager.GetString("Widget", resourceCulture);
            }
        }

        public static string Widgets {
            get {
                return ResourceManager.GetString("Widgets", resourceCulture);
            }
        }
        
        public static string WidgetsLower {
            get {
                return ResourceManager.GetString("WidgetsLower", resourceCulture);
            }
        }

        public static string WifiAddANetwork {
            get {
                return ResourceManager.GetString("WifiAddANetwork", resourceCulture);
            }
        }
        
        public static string WifiAddANewNetwork {
            get {
                return ResourceManager.GetString("WifiAddANewNetwork", resourceCulture);
            }
        }

        public static string WifiAddAnotherNetwork {
            get {
                return ResourceManager.GetString("WifiAddAnotherNetwork", resourceCulture);
            }
        }
        
        public static string WifiAddDeviceSaveError {
            get {
                return ResourceManager.GetString("WifiAddDeviceSaveError", resourceCulture);
            }
        }
        
        public static string WifiAddManually {
            get {
                return ResourceManager.GetString("WifiAddManually", resourceCulture);
            }
        }
        
        public static string WifiAddManualTitle {
            get {
                return ResourceManager.GetString("WifiAddManualTitle", resourceCulture);
            }
        }
        
        public static string WifiAddNetwork {
            get {
                return ResourceManager.GetString("WifiAddNetwork", resourceCulture);
            }
        }

        public static string WifiBody {
            get {
                return ResourceManager.GetString("WifiBody", resourceCulture);
            }
        }
        
        public static string WifiDeleteBody {
            get {
                return ResourceManager.GetString("WifiDeleteBody", resourceCulture);
            }
        }
        
        public static string WifiDeleteHeader {
            get {
                return ResourceManager.GetString("WifiDeleteHeader", resourceCulture);
            }
        }
        
        public static string WifiFileSaveError {
            get {
                return ResourceManager.GetString("WifiFileSaveError", resourceCulture);
            }
        }
        
        public static string WifiFindNetworks {
            get {
                return ResourceManager.GetString("WifiFindNetworks", resourceCulture);
            }
        }
        
        public static string WifiHeader {
            get {
                return ResourceManager.GetString("WifiHeader", resourceCulture);
            }
        }
        
        public static string WifiIndexBody {
            get {
                return ResourceManager.GetString("WifiIndexBody", resourceCulture);
            }
        }
        
        public static string WifiInvalidSSID {
            get {
                return ResourceManager.GetString("WifiInvalidSSID", resourceCulture);
            }
        }
        
        public static string WifiInvalidSSIDLength {
            get {
                return ResourceManager.GetString("WifiInvalidSSIDLength", resourceCulture);
            }
        }
        
        public static string WifiNetworkName {
            get {
                return ResourceManager.GetString("WifiNetworkName", resourceCulture);
            }
        }

        public static string WifiNetworkWizardTitle {
            get {
                return ResourceManager.GetString("WifiNetworkWizardTitle", resourceCulture);
            }
        }
        
        public static string WifiNoConnectAccount {
            get {
                return ResourceManager.GetString("WifiNoConnectAccount", resourceCulture);
            }
        }
        
        public static string WifiNoConnectBody {
            get {
                return ResourceManager.GetString("WifiNoConnectBody", resourceCulture);
            }
        }
        
        public static string WifiNoConnectCheckbox {
            get {
                return ResourceManager.GetString("WifiNoConnectCheckbox", resourceCulture);
            }
        }
        
        public static string WifiNoConnectSupportBody {
            get {
                return ResourceManager.GetString("WifiNoConnectSupportBody", resourceCulture);
            }
        }
        
        public static string WifiNoConnectSupportTitle {
            get {
                return ResourceManager.GetString("WifiNoConnectSupportTitle", resourceCulture);
            }
        }
        
        public static string WifiNoConnectTitle {
            get {
                return ResourceManager.GetString("WifiNoConnectTitle", resourceCulture);
            }
        }
        
        public static string WifiNoNetworksBody {
            get {
                return ResourceManager.GetString("WifiNoNetworksBody", resourceCulture);
            }
        }
        
        public static string WifiNoNetworksFound {
            get {
                return ResourceManager.GetString("WifiNoNetworksFound", resourceCulture);
            }
        }

        public static string WifiNotConnectedError {
            get {
                return ResourceManager.GetString("WifiNotConnectedError", resourceCulture);
            }
        }
        
        public static string WifiPassError_CannotBeEmpty {
            get {
                return ResourceManager.GetString("WifiPassError_CannotBeEmpty", resourceCulture);
            }
        }
        
        public static string WifiPassError_InvalidHexLength {
            get {
                return ResourceManager.GetString("WifiPassError_InvalidHexLength", resourceCulture);
            }
        }
        
        public static string WifiPassError_InvalidHexPass {
            get {
                return ResourceManager.GetString("WifiPassError_InvalidHexPass", resourceCulture);
            }
        }
        
        public static string WifiPassError_InvalidLength {
            get {
                return ResourceManager.GetString("WifiPassError_InvalidLength", resourceCulture);
            }
        }
        
        public static string WifiPassError_PassNotNeeded {
            get {
                return ResourceManager.GetString("WifiPassError_PassNotNeeded", resourceCulture);
            }
        }
        
        public static string WifiPasswordBody {
            get {
                return ResourceManager.GetString("WifiPasswordBody", resourceCulture);
            }
        }
        
        public static string WifiPasswordBody1 {
            get {
                return ResourceManager.GetString("WifiPasswordBody1", resourceCulture);
            }
        }
        
        public static string WifiPasswordBody2 {
            get {
                return ResourceManager.GetString("WifiPasswordBody2", resourceCulture);
            }
        }
        
        public static string WifiPasswordNote {
            get {
                return ResourceManager.GetString("WifiPasswordNote", resourceCulture);
            }
        }
        
        public static string WifiPasswordTitle {
            get {
                return ResourceManager.GetString("WifiPasswordTitle", resourceCulture);
            }
        }
        
        public static string WifiSavedNetworks {
            get {
                return ResourceManager.GetString("WifiSavedNetworks", resourceCulture);
            }
        }
        
        public static string WifiSaveNetwork {
            get {
                return ResourceManager.GetString("WifiSaveNetwork", resourceCulture);
            }
        }
        
        public static string WifiSecurity {
            get {
                return ResourceManager.GetString("WifiSecurity", resourceCulture);
            }
        }
        
        public static string WifiSecurityType {
            get {
                return ResourceManager.GetString("WifiSecurityType", resourceCulture);
            }
        }
        
        public static string WifiSetupButton {
            get {
                return ResourceManager.GetString("WifiSetupButton", resourceCulture);
            }
        }
        
        public static string WifiShowPassword {
            get {
                return ResourceManager.GetString("WifiShowPassword", resourceCulture);
            }
        }
        
        public static string WifiStorageLimitBody {
            get {
                return ResourceManager.GetString("WifiStorageLimitBody", resourceCulture);
            }
        }
        
        public static string WifiTitle {
            get {
                return ResourceManager.GetString("WifiTitle", resourceCulture);
            }
        }
        
        public static string WifiWepPasswordHelp {
            get {
                return ResourceManager.GetString("WifiWepPasswordHelp", resourceCulture);
            }
        }
        
        public static string WifiWizardBody {
            get {
                return ResourceManager.GetString("WifiWizardBody", resourceCulture);
            }
        }
        
        public static string WifiWizardNoConnectSupportBody {
            get {
                return ResourceManager.GetString("WifiWizardNoConnectSupportBody", resourceCulture);
            }
        }
        
        public static string WifiWizardTitle {
            get {
                return ResourceManager.GetString("WifiWizardTitle", resourceCulture);
            }
        }
        
        public static string WillNotBeChargedForProduct {
            get {
                return ResourceManager.GetString("WillNotBeChargedForProduct", resourceCulture);
            }
        }
        
        public static string WillReceiveEmailPurchasedList {
            get {
                return ResourceManager.GetString("WillReceiveEmailPurchasedList", resourceCulture);
            }
        }
        
        public static string WindowTitle {
            get {
                return ResourceManager.GetString("WindowTitle", resourceCulture);
            }
        }
        
        public static string WizardAccount {
            get {
                return ResourceManager.GetString("WizardAccount", resourceCulture);
            }
        }
        
        public static string WizardCheckOut {
            get {
                return ResourceManager.GetString("WizardCheckOut", resourceCulture);
            }
        }
        
        public static string WizardComputerOnly {
            get {
                return ResourceManager.GetString("WizardComputerOnly", resourceCulture);
            }
        }
        
        public static string WizardCourses {
            get {
                return ResourceManager.GetString("WizardCourses", resourceCulture);
            }
        }
        
        public static string WizardFinalizing {
            get {
                return ResourceManager.GetString("WizardFinalizing", resourceCulture);
            }
        }
        
        public static string WizardFinish {
            get {
                return ResourceManager.GetString("WizardFinish", resourceCulture);
            }
        }
        
        public static string WizardFirstSyncError {
            get {
                return ResourceManager.GetString("WizardFirstSyncError", resourceCulture);
            }
        }
        
        public static string WizardFirstSyncErrorAlternate {
            get {
                return ResourceManager.GetString("WizardFirstSyncErrorAlternate", resourceCulture);
            }
        }
        
        public static string WizardFirstSyncErrorCrown {
            get {
                return ResourceManager.GetString("WizardFirstSyncErrorCrown", resourceCulture);
            }
        }
        
        public static string WizardFirstSyncErrorTitle {
            get {
                return ResourceManager.GetString("WizardFirstSyncErrorTitle", resourceCulture);
            }
        }
        
        public static string WizardInstalling {
            get {
                return ResourceManager.GetString("WizardInstalling", resourceCulture);
            }
        }
        
        public static string WizardMaps {
            get {
                return ResourceManager.GetString("WizardMaps", resourceCulture);
            }
        }
        
        public static string WizardNickname {
            get {
                return ResourceManager.GetString("WizardNickname", resourceCulture);
            }
        }
        
        public static string WizardPreparing {
            get {
                return ResourceManager.GetString("WizardPreparing", resourceCulture);
            }
        }
        
        public static string WizardProfile {
            get {
                return ResourceManager.GetString("WizardProfile", resourceCulture);
            }
        }
        
        public static string WizardReceipt {
            get {
                return ResourceManager.GetString("WizardReceipt", resourceCulture);
            }
        }
        
        public static string WizardRegister {
            get {
                return ResourceManager.GetString("WizardRegister", resourceCulture);
            }
        }

        public static string WizardRestart {
            get {
                return ResourceManager.GetString("WizardRestart", resourceCulture);
            }
        }
        
        public static string WizardSignIn {
            get {
                return ResourceManager.GetString("WizardSignIn", resourceCulture);
            }
        }
        
        public static string WizardSoftware {
            get {
                return ResourceManager.GetString("WizardSoftware", resourceCulture);
            }
        }
        
        public static string WizardSyncLater {
            get {
                return ResourceManager.GetString("WizardSyncLater", resourceCulture);
            }
        }

        public static string WizardWiFi {
            get {
                return ResourceManager.GetString("WizardWiFi", resourceCulture);
            }
        }
        
        public static string Wlc500Error {
            get {
                return ResourceManager.GetString("Wlc500Error", resourceCulture);
            }
        }
        
        public static string WlcActivatePurchaseButton {
            get {
                return ResourceManager.GetString("WlcActivatePurchaseButton", resourceCulture);
            }
        }
        
        public static string WlcConfirmationSent {
            get {
                return ResourceManager.GetString("WlcConfirmationSent", resourceCulture);
            }
        }
        
        public static string WlcContinuePurchaseButton {
            get {
                return ResourceManager.GetString("WlcContinuePurchaseButton", resourceCulture);
            }
        }
        
        public static string WlcCouldNotComplete {
            get {
                return ResourceManager.GetString("WlcCouldNotComplete", resourceCulture);
            }
        }
        
        public static string WlcExitBody {
            get {
                return ResourceManager.GetString("WlcExitBody", resourceCulture);
            }
        }
        
        public static string WlcExitButton {
            get {
                return ResourceManager.GetString("WlcExitButton", resourceCulture);
            }
        }
        
        public static string WlcExitTitle {
            get {
                return ResourceManager.GetString("WlcExitTitle", resourceCulture);
            }
        }
        
        public static string WlcFormatLabel {
            get {
                return ResourceManager.GetString("WlcFormatLabel", resourceCulture);
            }
        }
        
        public static string WlcGoToAccount {
            get {
                return ResourceManager.GetString("WlcGoToAccount", resourceCulture);
            }
        }
        
        public static string WlcJustPurchased {
            get {
                return ResourceManager.GetString("WlcJustPurchased", resourceCulture);
            }
        }
        
        public static string WlcLifetimeDescription {
            get {
                return ResourceManager.GetString("WlcLifetimeDescription", resourceCulture);
            }
        }
        
        public static string WlcOnetimeDescription {
            get {
                return ResourceManager.GetString("WlcOnetimeDescription", resourceCulture);
            }
        }
        
        public static string WlcOrderCompleteBanner {
            get {
                return ResourceManager.GetString("WlcOrderCompleteBanner", resourceCulture);
            }
        }
        
        public static string WlcOrderNumber {
            get {
                return ResourceManager.GetString("WlcOrderNumber", resourceCulture);
            }
        }
        
        public static string WlcOrderProcessingBody {
            get {
                return ResourceManager.GetString("WlcOrderProcessingBody", resourceCulture);
            }
        }
        
        public static string WlcOrderProcessingHeader {
            get {
                return ResourceManager.GetString("WlcOrderProcessingHeader", resourceCulture);
            }
        }
        
        public static string WlcPurchaseActivated {
            get {
                return ResourceManager.GetString("WlcPurchaseActivated", resourceCulture);
            }
        }
        
        public static string WlcPurchaseBanner {
            get {
                return ResourceManager.GetString("WlcPurchaseBanner", resourceCulture);
            }
        }
        
        public static string WlcPurchasedForYour {
            get {
                return ResourceManager.GetString("WlcPurchasedForYour", resourceCulture);
            }
        }
        
        public static string WlcReceiptSent {
            get {
                return ResourceManager.GetString("WlcReceiptSent", resourceCulture);
            }
        }
        
        public static string WlcReturnToCheckoutButton {
            get {
                return ResourceManager.GetString("WlcReturnToCheckoutButton", resourceCulture);
            }
        }
        
        public static string WlcTryAgain {
            get {
                return ResourceManager.GetString("WlcTryAgain", resourceCulture);
            }
        }
        
        public static string WlcViewOrderHistory {
            get {
                return ResourceManager.GetString("WlcViewOrderHistory", resourceCulture);
            }
        }
        
        public static string WlcViewReceipt {
            get {
                return ResourceManager.GetString("WlcViewReceipt", resourceCulture);
            }
        }
        
        public static string WlcYourAccount {
            get {
                return ResourceManager.GetString("WlcYourAccount", resourceCulture);
            }
        }

        public static string Workout {
            get {
                return ResourceManager.GetString("Workout", resourceCulture);
            }
        }

        public static string Wrist {
            get {
                return ResourceManager.GetString("Wrist", resourceCulture);
            }
        }

        public static string Years {
            get {
                return ResourceManager.GetString("Years", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        public static string YesActivate {
            get {
                return ResourceManager.GetString("YesActivate", resourceCulture);
            }
        }

        public static string YesCancel {
            get {
                return ResourceManager.GetString("YesCancel", resourceCulture);
            }
        }
        
        public static string YouNeedToAddDevice {
            get {
                return ResourceManager.GetString("YouNeedToAddDevice", resourceCulture);
            }
        }

        public static string YourLocation {
            get {
                return ResourceManager.GetString("YourLocation", resourceCulture);
            }
        }

        public static string YourNameOrInitials {
            get {
                return ResourceManager.GetString("YourNameOrInitials", resourceCulture);
            }
        }
        
        public static string YourNameOrInitialsExplanation {
            get {
                return ResourceManager.GetString("YourNameOrInitialsExplanation", resourceCulture);
            }
        }
        
        public static string YourVersion {
            get {
                return ResourceManager.GetString("YourVersion", resourceCulture);
            }
        }
    }
}

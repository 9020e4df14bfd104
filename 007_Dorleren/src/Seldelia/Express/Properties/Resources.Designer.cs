namespace Dorleren.Omt.Express.Properties
{
    
    
    public partial class Resources {
        
        public static string GetSdCardCapacity {
            get {
                return ResourceManager.GetString("GetSdCardCapacity", resourceCulture);
            }
        }
        
        public static string GetStarted {
            get {
                return ResourceManager.GetString("GetStarted", resourceCulture);
            }
        }
        
        public static string GettingEula {
            get {
                return ResourceManager.GetString("GettingEula", resourceCulture);
            }
        }
        
        public static string GetUnlockCodes {
            get {
                return ResourceManager.GetString("GetUnlockCodes", resourceCulture);
            }
        }
        
        public static string Gigabyte {
            get {
                return ResourceManager.GetString("Gigabyte", resourceCulture);
            }
        }
        
        public static string Glance {
            get {
                return ResourceManager.GetString("Glance", resourceCulture);
            }
        }
        
        public static string Glances {
            get {
                return ResourceManager.GetString("Glances", resourceCulture);
            }
        }
        
        public static string GlancesLower {
            get {
                return ResourceManager.GetString("GlancesLower", resourceCulture);
            }
        }
        
        public static string Glucose {
            get {
                return ResourceManager.GetString("Glucose", resourceCulture);
            }
        }
        
        public static string Goals {
            get {
                return ResourceManager.GetString("Goals", resourceCulture);
            }
        }
        
        public static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        public static string GoBackWithArrow {
            get {
                return ResourceManager.GetString("GoBackWithArrow", resourceCulture);
            }
        }
        
        public static string GolfProfileHandednessLabel {
            get {
                return ResourceManager.GetString("GolfProfileHandednessLabel", resourceCulture);
            }
        }
        
        public static string GolfProfileLeftHanded {
            get {
                return ResourceManager.GetString("GolfProfileLeftHanded", resourceCulture);
            }
        }
        
        public static string GolfProfileRightHanded {
            get {
                return ResourceManager.GetString("GolfProfileRightHanded", resourceCulture);
            }
        }
        
        public static string GolfProfileSwingPlaybackInfo {
            get {
                return ResourceManager.GetString("GolfProfileSwingPlaybackInfo", resourceCulture);
            }
        }
        
        public static string GolfSwing {
            get {
                return ResourceManager.GetString("GolfSwing", resourceCulture);
            }
        }
        
        public static string GotIt {
            get {
                return ResourceManager.GetString("GotIt", resourceCulture);
            }
        }
        
        public static string GoToFlyDorleren {
            get {
                return ResourceManager.GetString("GoToFlyDorleren", resourceCulture);
            }
        }
        
        public static string GoToDorlerenConnect {
            get {
                return ResourceManager.GetString("GoToDorlerenConnect", resourceCulture);
            }
        }
        
        public static string GoToInReachExplore {
            get {
                return ResourceManager.GetString("GoToInReachExplore", resourceCulture);
            }
        }
        
        public static string HaveMarineCharts {
            get {
                return ResourceManager.GetString("HaveMarineCharts", resourceCulture);
            }
        }
        
        public static string HaveNotRemovedSelections {
            get {
                return ResourceManager.GetString("HaveNotRemovedSelections", resourceCulture);
            }
        }
        
        public static string HaveNotSentSelections {
            get {
                return ResourceManager.GetString("HaveNotSentSelections", resourceCulture);
            }
        }
        
        public static string HavingTroubleAddingDevice {
            get {
                return ResourceManager.GetString("HavingTroubleAddingDevice", resourceCulture);
            }
        }
        
        public static string HavingTroublePurchasedContent {
            get {
                return ResourceManager.GetString("HavingTroublePurchasedContent", resourceCulture);
            }
        }
        
        public static string HelpAddAOEMInstructions1 {
            get {
                return ResourceManager.GetString("HelpAddAOEMInstructions1", resourceCulture);
            }
        }
        
        public static string HelpAddAOEMInstructions2 {
            get {
                return ResourceManager.GetString("HelpAddAOEMInstructions2", resourceCulture);
            }
        }
        
        public static string HelpAddAOEMInstructions3 {
            get {
                return ResourceManager.GetString("HelpAddAOEMInstructions3", resourceCulture);
            }
        }
        
        public static string HelpAddAOEMTitle {
            get {
                return ResourceManager.GetString("HelpAddAOEMTitle", resourceCulture);
            }
        }
        
        public static string HelpAddAutomotivePndInstructions {
            get {
                return ResourceManager.GetString("HelpAddAutomotivePndInstructions", resourceCulture);
            }
        }
        
        public static string HelpAddAutomotivePndTip1 {
            get {
                return ResourceManager.GetString("HelpAddAutomotivePndTip1", resourceCulture);
            }
        }
        
        public static string HelpAddAutomotivePndTip2 {
            get {
                return ResourceManager.GetString("HelpAddAutomotivePndTip2", resourceCulture);
            }
        }
        
        public static string HelpAddAutomotivePndTip3 {
            get {
                return ResourceManager.GetString("HelpAddAutomotivePndTip3", resourceCulture);
            }
        }
        
        public static string HelpAddAutomotivePndTip4 {
            get {
                return ResourceManager.GetString("HelpAddAutomotivePndTip4", resourceCulture);
            }
        }
        
        public static string HelpAddAutomotivePndTitle {
            get {
                return ResourceManager.GetString("HelpAddAutomotivePndTitle", resourceCulture);
            }
        }
        
        public static string HelpAddAutoOemInstructions1 {
            get {
                return ResourceManager.GetString("HelpAddAutoOemInstructions1", resourceCulture);
            }
        }
        
        public static string HelpAddAutoOemInstructions2 {
            get {
                return ResourceManager.GetString("HelpAddAutoOemInstructions2", resourceCulture);
            }
        }
        
        public static string HelpAddAutoOemInstructions3 {
            get {
                return ResourceManager.GetString("HelpAddAutoOemInstructions3", resourceCulture);
            }
        }
        
        public static string HelpAddAutoOemTitle {
            get {
                return ResourceManager.GetString("HelpAddAutoOemTitle", resourceCulture);
            }
        }
        
        public static string HelpAddLookForPair {
            get {
                return ResourceManager.GetString("HelpAddLookForPair", resourceCulture);
            }
        }
        
        public static string HelpAddLookForUSB {
            get {
                return ResourceManager.GetString("HelpAddLookForUSB", resourceCulture);
            }
        }
        
        public static string HelpAddPlugAndSearch {
            get {
                return ResourceManager.GetString("HelpAddPlugAndSearch", resourceCulture);
            }
        }
        
        public static string HelpAddSearchAgain {
            get {
                return ResourceManager.GetString("HelpAddSearchAgain", resourceCulture);
            }
        }
        
        public static string HelpAddVivoactiveInstructions1 {
            get {
                return ResourceManager.GetString("HelpAddVivoactiveInstructions1", resourceCulture);
            }
        }
        
        public static string HelpAddVivoactiveInstructions2 {
            get {
                return ResourceManager.GetString("HelpAddVivoactiveInstructions2", resourceCulture);
            }
        }
        
        public static string HelpAddVivoactiveInstructions3 {
            get {
                return ResourceManager.GetString("HelpAddVivoactiveInstructions3", resourceCulture);
            }
        }
        
        public static string HelpAddVivoactiveInstructions4 {
            get {
                return ResourceManager.GetString("HelpAddVivoactiveInstructions4", resourceCulture);
            }
        }
        
        public static string HelpAddVivoactiveInstructions4China {
            get {
                return ResourceManager.GetString("HelpAddVivoactiveInstructions4China", resourceCulture);
            }
        }
        
        public static string HelpAddVivoactiveTitle {
            get {
                return ResourceManager.GetString("HelpAddVivoactiveTitle", resourceCulture);
            }
        }
        
        public static string HelpAddVivoactiveTitleChina {
            get {
                return ResourceManager.GetString("HelpAddVivoactiveTitleChina", resourceCulture);
            }
        }
        
        public static string HelpAddVivofitInstructions1 {
            get {
                return ResourceManager.GetString("HelpAddVivofitInstructions1", resourceCulture);
            }
        }
        
        public static string HelpAddVivofitTip1 {
            get {
                return ResourceManager.GetString("HelpAddVivofitTip1", resourceCulture);
            }
        }
        
        public static string HelpAddVivomoveInstructions1 {
            get {
                return ResourceManager.GetString("HelpAddVivomoveInstructions1", resourceCulture);
            }
        }
        
        public static string HelpAddVivomoveInstructions2 {
            get {
                return ResourceManager.GetString("HelpAddVivomoveInstructions2", resourceCulture);
            }
        }
        
        public static string HelpAddVivomoveTip1 {
            get {
                return ResourceManager.GetString("HelpAddVivomoveTip1", resourceCulture);
            }
        }
        
        public static string HelpAddVivomoveTip2Mac {
            get {
                return ResourceManager.GetString("HelpAddVivomoveTip2Mac", resourceCulture);
            }
        }
        
        public static string HelpAddVivomoveTip2PC {
            get {
                return ResourceManager.GetString("HelpAddVivomoveTip2PC", resourceCulture);
            }
        }
        
        public static string HelpAddVivomoveTip3 {
            get {
                return ResourceManager.GetString("HelpAddVivomoveTip3", resourceCulture);
            }
        }
        
        public static string HelpAddVivosmartInstructions1 {
            get {
                return ResourceManager.GetString("HelpAddVivosmartInstructions1", resourceCulture);
            }
        }
        
        public static string HelpAddVivosmartInstructions2 {
            get {
                return ResourceManager.GetString("HelpAddVivosmartInstructions2", resourceCulture);
            }
        }
        
        public static string HelpANTAgentMenuBar {
            get {
                return ResourceManager.GetString("HelpANTAgentMenuBar", resourceCulture);
            }
        }
        
        public static string HelpANTAgentSystemsTray {
            get {
                return ResourceManager.GetString("HelpANTAgentSystemsTray", resourceCulture);
            }
        }
        
        public static string HelpANTDevicesBody1 {
            get {
                return ResourceManager.GetString("HelpANTDevicesBody1", resourceCulture);
            }
        }
        
        public static string HelpANTDevicesBody2 {
            get {
                return ResourceManager.GetString("HelpANTDevicesBody2", resourceCulture);
            }
        }
        
        public static string HelpANTDevicesBody3 {
            get {
                return ResourceManager.GetString("HelpANTDevicesBody3", resourceCulture);
            }
        }
        
        public static string HelpANTDevicesBody4 {
            get {
                return ResourceManager.GetString("HelpANTDevicesBody4", resourceCulture);
            }
        }
        
        public static string HelpANTDevicesBody5 {
            get {
                return ResourceManager.GetString("HelpANTDevicesBody5", resourceCulture);
            }
        }
        
        public static string HelpANTDevicesTitle {
            get {
                return ResourceManager.GetString("HelpANTDevicesTitle", resourceCulture);
            }
        }
        
        public static string HelpChangeRegionBody {
            get {
                return ResourceManager.GetString("HelpChangeRegionBody", resourceCulture);
            }
        }
        
        public static string HelpChangeRegionTitle {
            get {
                return ResourceManager.GetString("HelpChangeRegionTitle", resourceCulture);
            }
        }
        
        public static string HelpFavoritesBody {
            get {
                return ResourceManager.GetString("HelpFavoritesBody", resourceCulture);
            }
        }
        
        public static string HelpFavoritesTitle {
            get {
                return ResourceManager.GetString("HelpFavoritesTitle", resourceCulture);
            }
        }
        
        public static string HelpGettingManualsList {
            get {
                return ResourceManager.GetString("HelpGettingManualsList", resourceCulture);
            }
        }
        
        public static string HelpGettingManualsListError {
            get {
                return ResourceManager.GetString("HelpGettingManualsListError", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedBody1 {
            get {
                return ResourceManager.GetString("HelpGettingStartedBody1", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedBody2 {
            get {
                return ResourceManager.GetString("HelpGettingStartedBody2", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedBody2a {
            get {
                return ResourceManager.GetString("HelpGettingStartedBody2a", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedBody3 {
            get {
                return ResourceManager.GetString("HelpGettingStartedBody3", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedBody3a {
            get {
                return ResourceManager.GetString("HelpGettingStartedBody3a", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedBody3b {
            get {
                return ResourceManager.GetString("HelpGettingStartedBody3b", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedBody4 {
            get {
                return ResourceManager.GetString("HelpGettingStartedBody4", resourceCulture);
            }
        }
        
        public static string HelpGettingStartedTitle {
            get {
                return ResourceManager.GetString("HelpGettingStartedTitle", resourceCulture);
            }
        }
        
        public static string HelpLanguagesBody {
            get {
                return ResourceManager.GetString("HelpLanguagesBody", resourceCulture);
            }
        }
        
        public static string HelpLanguagesTitle {
            get {
                return ResourceManager.GetString("HelpLanguagesTitle", resourceCulture);
            }
        }
        
        public static string HelpNicknamesBody {
            get {
                return ResourceManager.GetString("HelpNicknamesBody", resourceCulture);
            }
        }
        
        public static string HelpNicknamesTitle {
            get {
                return ResourceManager.GetString("HelpNicknamesTitle", resourceCulture);
            }
        }
        
        public static string HelpOtherDeviceHeader {
            get {
                return ResourceManager.GetString("HelpOtherDeviceHeader", resourceCulture);
            }
        }
        
        public static string HelpOtherDeviceInstruction1 {
            get {
                return ResourceManager.GetString("HelpOtherDeviceInstruction1", resourceCulture);
            }
        }
        
        public static string HelpOtherDeviceInstruction2 {
            get {
                return ResourceManager.GetString("HelpOtherDeviceInstruction2", resourceCulture);
            }
        }
        
        public static string HelpOtherDeviceInstruction3 {
            get {
                return ResourceManager.GetString("HelpOtherDeviceInstruction3", resourceCulture);
            }
        }
        
        public static string HelpOtherDeviceInstruction4 {
            get {
                return ResourceManager.GetString("HelpOtherDeviceInstruction4", resourceCulture);
            }
        }
        
        public static string HelpOtherDeviceInstruction5 {
            get {
                return ResourceManager.GetString("HelpOtherDeviceInstruction5", resourceCulture);
            }
        }
        
        public static string HelpRegisteringBody {
            get {
                return ResourceManager.GetString("HelpRegisteringBody", resourceCulture);
            }
        }
        
        public static string HelpRegisteringTitle {
            get {
                return ResourceManager.GetString("HelpRegisteringTitle", resourceCulture);
            }
        }
        
        public static string HelpRemovingDeviceBody {
            get {
                return ResourceManager.GetString("HelpRemovingDeviceBody", resourceCulture);
            }
        }
        
        public static string HelpRemovingDeviceBodyMac {
            get {
                return ResourceManager.GetString("HelpRemovingDeviceBodyMac", resourceCulture);
            }
        }
        
        public static string HelpRemovingDeviceTitle {
            get {
                return ResourceManager.GetString("HelpRemovingDeviceTitle", resourceCulture);
            }
        }
        
        public static string HelpTitle {
            get {
                return ResourceManager.GetString("HelpTitle", resourceCulture);
            }
        }
        
        public static string HelpUpdatingMapsBody1 {
            get {
                return ResourceManager.GetString("HelpUpdatingMapsBody1", resourceCulture);
            }
        }
        
        public static string HelpUpdatingMapsBody2 {
            get {
                return ResourceManager.GetString("HelpUpdatingMapsBody2", resourceCulture);
            }
        }
        
        public static string HelpUpdatingMapsBody2a {
            get {
                return ResourceManager.GetString("HelpUpdatingMapsBody2a", resourceCulture);
            }
        }
        
        public static string HelpUpdatingMapsBody3 {
            get {
                return ResourceManager.GetString("HelpUpdatingMapsBody3", resourceCulture);
            }
        }
        
        public static string HelpUpdatingMapsBody3a {
            get {
                return ResourceManager.GetString("HelpUpdatingMapsBody3a", resourceCulture);
            }
        }
        
        public static string HelpUpdatingMapsTitle {
            get {
                return ResourceManager.GetString("HelpUpdatingMapsTitle", resourceCulture);
            }
        }
        
        public static string HelpUploadingtoConnectBody {
            get {
                return ResourceManager.GetString("HelpUploadingtoConnectBody", resourceCulture);
            }
        }
        
        public static string HelpUploadingtoConnectTitle {
            get {
                return ResourceManager.GetString("HelpUploadingtoConnectTitle", resourceCulture);
            }
        }
        
        public static string HelpVectorHeader {
            get {
                return ResourceManager.GetString("HelpVectorHeader", resourceCulture);
            }
        }
        
        public static string HelpVectorInstruction1 {
            get {
                return ResourceManager.GetString("HelpVectorInstruction1", resourceCulture);
            }
        }
        
        public static string HelpVectorInstruction2 {
            get {
                return ResourceManager.GetString("HelpVectorInstruction2", resourceCulture);
            }
        }
        
        public static string HelpVectorInstruction3 {
            get {
                return ResourceManager.GetString("HelpVectorInstruction3", resourceCulture);
            }
        }
        
        public static string HelpVectorInstruction4 {
            get {
                return ResourceManager.GetString("HelpVectorInstruction4", resourceCulture);
            }
        }
        
        public static string HelpVectorTip1 {
            get {
                return ResourceManager.GetString("HelpVectorTip1", resourceCulture);
            }
        }
        
        public static string HelpVectorTip2 {
            get {
                return ResourceManager.GetString("HelpVectorTip2", resourceCulture);
            }
        }
        
        public static string HelpVectorTip2MenuBar {
            get {
                return ResourceManager.GetString("HelpVectorTip2MenuBar", resourceCulture);
            }
        }
        
        public static string HelpVectorTip3 {
            get {
                return ResourceManager.GetString("HelpVectorTip3", resourceCulture);
            }
        }
        
        public static string HelpVectorTipsHeader {
            get {
                return ResourceManager.GetString("HelpVectorTipsHeader", resourceCulture);
            }
        }
        
        public static string HelpVivofitTitle {
            get {
                return ResourceManager.GetString("HelpVivofitTitle", resourceCulture);
            }
        }
        
        public static string HelpVivomoveTitle {
            get {
                return ResourceManager.GetString("HelpVivomoveTitle", resourceCulture);
            }
        }
        
        public static string HelpVivosmartTitle {
            get {
                return ResourceManager.GetString("HelpVivosmartTitle", resourceCulture);
            }
        }
        
        public static string HeresWhatWeFound {
            get {
                return ResourceManager.GetString("HeresWhatWeFound", resourceCulture);
            }
        }
        
        public static string HighIntensity {
            get {
                return ResourceManager.GetString("HighIntensity", resourceCulture);
            }
        }
        
        public static string Hint {
            get {
                return ResourceManager.GetString("Hint", resourceCulture);
            }
        }
        
        public static string HintLabel {
            get {
                return ResourceManager.GetString("HintLabel", resourceCulture);
            }
        }
        
        public static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        public static string HourAndMinutes {
            get {
                return ResourceManager.GetString("HourAndMinutes", resourceCulture);
            }
        }
        
        public static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        public static string HoursAndMinutes {
            get {
                return ResourceManager.GetString("HoursAndMinutes", resourceCulture);
            }
        }
        
        public static string HowToPrepareSDCard {
            get {
                return ResourceManager.GetString("HowToPrepareSDCard", resourceCulture);
            }
        }
        
        public static string HowToRemoveFilesLink {
            get {
                return ResourceManager.GetString("HowToRemoveFilesLink", resourceCulture);
            }
        }
        
        public static string HowToSync {
            get {
                return ResourceManager.GetString("HowToSync", resourceCulture);
            }
        }
        
        public static string HowToSyncBody {
            get {
                return ResourceManager.GetString("HowToSyncBody", resourceCulture);
            }
        }
        
        public static string HowToSyncBodyCrown {
            get {
                return ResourceManager.GetString("HowToSyncBodyCrown", resourceCulture);
            }
        }
        
        public static string HowToUseRemovableStorage {
            get {
                return ResourceManager.GetString("HowToUseRemovableStorage", resourceCulture);
            }
        }
        
        public static string HuntingAudioToneFriendlyName {
            get {
                return ResourceManager.GetString("HuntingAudioToneFriendlyName", resourceCulture);
            }
        }
        
        public static string IconMessageAvailable {
            get {
                return ResourceManager.GetString("IconMessageAvailable", resourceCulture);
            }
        }
        
        public static string IconMessageDownloading {
            get {
                return ResourceManager.GetString("IconMessageDownloading", resourceCulture);
            }
        }
        
        public static string IconMessageReady {
            get {
                return ResourceManager.GetString("IconMessageReady", resourceCulture);
            }
        }
        
        public static string IconMessageSyncing {
            get {
                return ResourceManager.GetString("IconMessageSyncing", resourceCulture);
            }
        }
        
        public static string IfNotReceivedEmail {
            get {
                return ResourceManager.GetString("IfNotReceivedEmail", resourceCulture);
            }
        }
        
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        public static string ImportACustomSound {
            get {
                return ResourceManager.GetString("ImportACustomSound", resourceCulture);
            }
        }
        
        public static string Imported {
            get {
                return ResourceManager.GetString("Imported", resourceCulture);
            }
        }
        
        public static string ImportError {
            get {
                return ResourceManager.GetString("ImportError", resourceCulture);
            }
        }
        
        public static string ImportingFile {
            get {
                return ResourceManager.GetString("ImportingFile", resourceCulture);
            }
        }
        
        public static string IncludeDeviceContents {
            get {
                return ResourceManager.GetString("IncludeDeviceContents", resourceCulture);
            }
        }
        
        public static string IncompatibleDevice {
            get {
                return ResourceManager.GetString("IncompatibleDevice", resourceCulture);
            }
        }
        
        public static string IncorrectPassword {
            get {
                return ResourceManager.GetString("IncorrectPassword", resourceCulture);
            }
        }
        
        public static string IncorrectTimeBody {
            get {
                return ResourceManager.GetString("IncorrectTimeBody", resourceCulture);
            }
        }
        
        public static string IncorrectTimeLink {
            get {
                return ResourceManager.GetString("IncorrectTimeLink", resourceCulture);
            }
        }
        
        public static string IncorrectTimeNotification {
            get {
                return ResourceManager.GetString("IncorrectTimeNotification", resourceCulture);
            }
        }
        
        public static string IncorrectTimeTitle {
            get {
                return ResourceManager.GetString("IncorrectTimeTitle", resourceCulture);
            }
        }
        
        public static string InDashSystemHelpHubItemLabel {
            get {
                return ResourceManager.GetString("InDashSystemHelpHubItemLabel", resourceCulture);
            }
        }
        
        public static string InDashSystems {
            get {
                return ResourceManager.GetString("InDashSystems", resourceCulture);
            }
        }
        
        public static string IndexScale {
            get {
                return ResourceManager.GetString("IndexScale", resourceCulture);
            }
        }
        
        public static string IndexScaleHelpInstructions1 {
            get {
                return ResourceManager.GetString("IndexScaleHelpInstructions1", resourceCulture);
            }
        }
        
        public static string IndexScaleHelpInstructions2 {
            get {
                return ResourceManager.GetString("IndexScaleHelpInstructions2", resourceCulture);
            }
        }
        
        public static string IndexScaleHelpInstructions3 {
            get {
                return ResourceManager.GetString("IndexScaleHelpInstructions3", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string Initializing {
            get {
                return ResourceManager.GetString("Initializing", resourceCulture);
            }
        }
        
        public static string InReach {
            get {
                return ResourceManager.GetString("InReach", resourceCulture);
            }
        }
        
        public static string InsertMediaVehicleUsb {
            get {
                return ResourceManager.GetString("InsertMediaVehicleUsb", resourceCulture);
            }
        }
        
        public static string InsertSDCard {
            get {
                return ResourceManager.GetString("InsertSDCard", resourceCulture);
            }
        }
        
        public static string InsertSdCardSelect {
            get {
                return ResourceManager.GetString("InsertSdCardSelect", resourceCulture);
            }
        }
        
        public static string InsertSDCardSteps {
            get {
                return ResourceManager.GetString("InsertSDCardSteps", resourceCulture);
            }
        }
        
        public static string InsertUSBDrive {
            get {
                return ResourceManager.GetString("InsertUSBDrive", resourceCulture);
            }
        }
        
        public static string InsertUSBDriveSteps {
            get {
                return ResourceManager.GetString("InsertUSBDriveSteps", resourceCulture);
            }
        }
        
        public static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        public static string InstallAgain {
            get {
                return ResourceManager.GetString("InstallAgain", resourceCulture);
            }
        }
        
        public static string InstallAgainDevice {
            get {
                return ResourceManager.GetString("InstallAgainDevice", resourceCulture);
            }
        }
        
        public static string InstallAgainFromSource {
            get {
                return ResourceManager.GetString("InstallAgainFromSource", resourceCulture);
            }
        }
        
        public static string InstallAgainFromSourceSD {
            get {
                return ResourceManager.GetString("InstallAgainFromSourceSD", resourceCulture);
            }
        }
        
        public static string InstallAll {
            get {
                return ResourceManager.GetString("InstallAll", resourceCulture);
            }
        }
        
        public static string InstallationComplete {
            get {
                return ResourceManager.GetString("InstallationComplete", resourceCulture);
            }
        }
        
        public static string InstallationEstimationHours {
            get {
                return ResourceManager.GetString("InstallationEstimationHours", resourceCulture);
            }
        }
        
        public static string InstallationEstimationMinutes {
            get {
                return ResourceManager.GetString("InstallationEstimationMinutes", resourceCulture);
            }
        }
        
        public static string InstallationFail {
            get {
                return ResourceManager.GetString("InstallationFail", resourceCulture);
            }
        }
        
        public static string InstallationFailed {
            get {
                return ResourceManager.GetString("InstallationFailed", resourceCulture);
            }
        }
        
        public static string InstallationInstructions {
            get {
                return ResourceManager.GetString("InstallationInstructions", resourceCulture);
            }
        }
        
        public static string InstallationOptions {
            get {
                return ResourceManager.GetString("InstallationOptions", resourceCulture);
            }
        }
        
        public static string InstallationOptionsHeader {
            get {
                return ResourceManager.GetString("InstallationOptionsHeader", resourceCulture);
            }
        }
        
        public static string InstallationTime {
            get {
                return ResourceManager.GetString("InstallationTime", resourceCulture);
            }
        }
        
        public static string InstallBaseCamp {
            get {
                return ResourceManager.GetString("InstallBaseCamp", resourceCulture);
            }
        }
        
        public static string InstallComputerExplanation {
            get {
                return ResourceManager.GetString("InstallComputerExplanation", resourceCulture);
            }
        }
        
        public static string InstallComputerOnly {
            get {
                return ResourceManager.GetString("InstallComputerOnly", resourceCulture);
            }
        }
        
        public static string InstallDifferentDevice {
            get {
                return ResourceManager.GetString("InstallDifferentDevice", resourceCulture);
            }
        }
        
        public static string Installed {
            get {
                return ResourceManager.GetString("Installed", resourceCulture);
            }
        }
        
        public static string InstalledMap {
            get {
                return ResourceManager.GetString("InstalledMap", resourceCulture);
            }
        }
        
        public static string InstalledMapDetails {
            get {
                return ResourceManager.GetString("InstalledMapDetails", resourceCulture);
            }
        }
        
        public static string InstalledMaps {
            get {
                return ResourceManager.GetString("InstalledMaps", resourceCulture);
            }
        }
        
        public static string InstallFailed {
            get {
                return ResourceManager.GetString("InstallFailed", resourceCulture);
            }
        }
        
        public static string InstallFailedContent {
            get {
                return ResourceManager.GetString("InstallFailedContent", resourceCulture);
            }
        }
        
        public static string InstallFailPurchaseInProgress {
            get {
                return ResourceManager.GetString("InstallFailPurchaseInProgress", resourceCulture);
            }
        }
        
        public static string Installing {
            get {
                return ResourceManager.GetString("Installing", resourceCulture);
            }
        }
        
        public static string InstallingContentFromSource {
            get {
                return ResourceManager.GetString("InstallingContentFromSource", resourceCulture);
            }
        }
        
        public static string InstallingDescription {
            get {
                return ResourceManager.GetString("InstallingDescription", resourceCulture);
            }
        }
        
        public static string InstallingFirmware {
            get {
                return ResourceManager.GetString("InstallingFirmware", resourceCulture);
            }
        }
        
        public static string InstallingFirmwareMaps {
            get {
                return ResourceManager.GetString("InstallingFirmwareMaps", resourceCulture);
            }
        }
        
        public static string InstallingMaps {
            get {
                return ResourceManager.GetString("InstallingMaps", resourceCulture);
            }
        }
        
        public static string InstallingPartOfContentFromSource {
            get {
                return ResourceManager.GetString("InstallingPartOfContentFromSource", resourceCulture);
            }
        }
        
        public static string InstallInVehicle {
            get {
                return ResourceManager.GetString("InstallInVehicle", resourceCulture);
            }
        }
        
        public static string InstallLater {
            get {
                return ResourceManager.GetString("InstallLater", resourceCulture);
            }
        }
        
        public static string InstallLocation {
            get {
                return ResourceManager.GetString("InstallLocation", resourceCulture);
            }
        }
        
        public static string InstallMapToComputer {
            get {
                return ResourceManager.GetString("InstallMapToComputer", resourceCulture);
            }
        }
        
        public static string InstallNow {
            get {
                return ResourceManager.GetString("InstallNow", resourceCulture);
            }
        }
        
        public static string InstallOn {
            get {
                return ResourceManager.GetString("InstallOn", resourceCulture);
            }
        }
        
        public static string InstallOnOneOfYourDevices {
            get {
                return ResourceManager.GetString("InstallOnOneOfYourDevices", resourceCulture);
            }
        }
        
        public static string InstallPath {
            get {
                return ResourceManager.GetString("InstallPath", resourceCulture);
            }
        }
        
        public static string InstallReadAndAgree {
            get {
                return ResourceManager.GetString("InstallReadAndAgree", resourceCulture);
            }
        }
        
        public static string InstallRemovableStorage {
            get {
                return ResourceManager.GetString("InstallRemovableStorage", resourceCulture);
            }
        }
        
        public static string InstallSoftwareInVehicle {
            get {
                return ResourceManager.GetString("InstallSoftwareInVehicle", resourceCulture);
            }
        }
        
        public static string InstallToComputer {
            get {
                return ResourceManager.GetString("InstallToComputer", resourceCulture);
            }
        }
        
        public static string InstallUpdates {
            get {
                return ResourceManager.GetString("InstallUpdates", resourceCulture);
            }
        }
        
        public static string InsufficientDriveSpaceCopy {
            get {
                return ResourceManager.GetString("InsufficientDriveSpaceCopy", resourceCulture);
            }
        }
        
        public static string InsufficientDriveSpaceFailure {
            get {
                return ResourceManager.GetString("InsufficientDriveSpaceFailure", resourceCulture);
            }
        }
        
        public static string InsufficientDriveSpaceHeader {
            get {
                return ResourceManager.GetString("InsufficientDriveSpaceHeader", resourceCulture);
            }
        }
        
        public static string InternalStorage {
            get {
                return ResourceManager.GetString("InternalStorage", resourceCulture);
            }
        }
        
        public static string InternalStorageStringFormat {
            get {
                return ResourceManager.GetString("InternalStorageStringFormat", resourceCulture);
            }
        }
        
        public static string InternetLost {
            get {
                return ResourceManager.GetString("InternetLost", resourceCulture);
            }
        }
        
        public static string InterrogatorBody {
            get {
                return ResourceManager.GetString("InterrogatorBody", resourceCulture);
            }
        }
        
        public static string InterrogatorHeader {
            get {
                return ResourceManager.GetString("InterrogatorHeader", resourceCulture);
            }
        }
        
        public static string InterrogatorLanguageChoice {
            get {
                return ResourceManager.GetString("InterrogatorLanguageChoice", resourceCulture);
            }
        }
    }
}

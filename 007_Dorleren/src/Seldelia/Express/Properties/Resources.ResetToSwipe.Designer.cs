namespace Dorleren.Omt.Express.Properties
{
    public partial class Resources
    {
        
        public static string Reset
        {
            get
            {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string RestartAOEMNotificationError
        {
            get
            {
                return ResourceManager.GetString("RestartAOEMNotificationError", resourceCulture);
            }
        }
        
        public static string RestartAOEMStep1
        {
            get
            {
                return ResourceManager.GetString("RestartAOEMStep1", resourceCulture);
            }
        }
        
        public static string RestartAOEMStep2
        {
            get
            {
                return ResourceManager.GetString("RestartAOEMStep2", resourceCulture);
            }
        }
        
        public static string RestartAOEMStep3
        {
            get
            {
                return ResourceManager.GetString("RestartAOEMStep3", resourceCulture);
            }
        }
        
        public static string RestartAutomotiveStep2
        {
            get
            {
                return ResourceManager.GetString("RestartAutomotiveStep2", resourceCulture);
            }
        }
        
        public static string RestartAutomotiveStep3
        {
            get
            {
                return ResourceManager.GetString("RestartAutomotiveStep3", resourceCulture);
            }
        }
        
        public static string RestartAutomotiveStep3Hint
        {
            get
            {
                return ResourceManager.GetString("RestartAutomotiveStep3Hint", resourceCulture);
            }
        }
        
        public static string RestartDetailedInstructions
        {
            get
            {
                return ResourceManager.GetString("RestartDetailedInstructions", resourceCulture);
            }
        }
        
        public static string RestartHint
        {
            get
            {
                return ResourceManager.GetString("RestartHint", resourceCulture);
            }
        }
        
        public static string RestartingDevice
        {
            get
            {
                return ResourceManager.GetString("RestartingDevice", resourceCulture);
            }
        }
        
        public static string RestartInstructions
        {
            get
            {
                return ResourceManager.GetString("RestartInstructions", resourceCulture);
            }
        }
        
        public static string RestartMessage
        {
            get
            {
                return ResourceManager.GetString("RestartMessage", resourceCulture);
            }
        }
        
        public static string RestartNotification
        {
            get
            {
                return ResourceManager.GetString("RestartNotification", resourceCulture);
            }
        }
        
        public static string RestartRequiredTooltip
        {
            get
            {
                return ResourceManager.GetString("RestartRequiredTooltip", resourceCulture);
            }
        }
        
        public static string RestartStep1
        {
            get
            {
                return ResourceManager.GetString("RestartStep1", resourceCulture);
            }
        }
        
        public static string RestartStep1Mac
        {
            get
            {
                return ResourceManager.GetString("RestartStep1Mac", resourceCulture);
            }
        }
        
        public static string RestartStep2
        {
            get
            {
                return ResourceManager.GetString("RestartStep2", resourceCulture);
            }
        }
        
        public static string RestartStep2Hint
        {
            get
            {
                return ResourceManager.GetString("RestartStep2Hint", resourceCulture);
            }
        }
        
        public static string RestartStep2Note
        {
            get
            {
                return ResourceManager.GetString("RestartStep2Note", resourceCulture);
            }
        }
        
        public static string RestartStep3
        {
            get
            {
                return ResourceManager.GetString("RestartStep3", resourceCulture);
            }
        }
        
        public static string RestartTitle
        {
            get
            {
                return ResourceManager.GetString("RestartTitle", resourceCulture);
            }
        }
        
        public static string Restore
        {
            get
            {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        public static string RestoreBackupBody
        {
            get
            {
                return ResourceManager.GetString("RestoreBackupBody", resourceCulture);
            }
        }
        
        public static string RestoreComplete
        {
            get
            {
                return ResourceManager.GetString("RestoreComplete", resourceCulture);
            }
        }
        
        public static string RestoreDeviceBackupBody
        {
            get
            {
                return ResourceManager.GetString("RestoreDeviceBackupBody", resourceCulture);
            }
        }
        
        public static string RestoreDeviceBackupTitle
        {
            get
            {
                return ResourceManager.GetString("RestoreDeviceBackupTitle", resourceCulture);
            }
        }
        
        public static string RestoreFromBackup
        {
            get
            {
                return ResourceManager.GetString("RestoreFromBackup", resourceCulture);
            }
        }
        
        public static string Restoring
        {
            get
            {
                return ResourceManager.GetString("Restoring", resourceCulture);
            }
        }
        
        public static string RetireFromConnect
        {
            get
            {
                return ResourceManager.GetString("RetireFromConnect", resourceCulture);
            }
        }
        
        public static string Retry
        {
            get
            {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        public static string RunInBackgroundButton
        {
            get
            {
                return ResourceManager.GetString("RunInBackgroundButton", resourceCulture);
            }
        }
        
        public static string RunInBackgroundButtonDont
        {
            get
            {
                return ResourceManager.GetString("RunInBackgroundButtonDont", resourceCulture);
            }
        }
        
        public static string RunInBackgroundMsg
        {
            get
            {
                return ResourceManager.GetString("RunInBackgroundMsg", resourceCulture);
            }
        }
        
        public static string RunInBackgroundTitle
        {
            get
            {
                return ResourceManager.GetString("RunInBackgroundTitle", resourceCulture);
            }
        }
        
        public static string SafetyCameraDescription
        {
            get
            {
                return ResourceManager.GetString("SafetyCameraDescription", resourceCulture);
            }
        }
        
        public static string SafetyCameraGetAlertsBody
        {
            get
            {
                return ResourceManager.GetString("SafetyCameraGetAlertsBody", resourceCulture);
            }
        }
        
        public static string SafetyCameraRedeemInfo
        {
            get
            {
                return ResourceManager.GetString("SafetyCameraRedeemInfo", resourceCulture);
            }
        }
        
        public static string SafetyCameras
        {
            get
            {
                return ResourceManager.GetString("SafetyCameras", resourceCulture);
            }
        }
        
        public static string Saturday
        {
            get
            {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        public static string Save
        {
            get
            {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveChanges
        {
            get
            {
                return ResourceManager.GetString("SaveChanges", resourceCulture);
            }
        }
        
        public static string Saved
        {
            get
            {
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }
        
        public static string SavedDevices
        {
            get
            {
                return ResourceManager.GetString("SavedDevices", resourceCulture);
            }
        }
        
        public static string SavedDevicesInstructions
        {
            get
            {
                return ResourceManager.GetString("SavedDevicesInstructions", resourceCulture);
            }
        }
        
        public static string SaveWarningBody
        {
            get
            {
                return ResourceManager.GetString("SaveWarningBody", resourceCulture);
            }
        }
        
        public static string SaveWarningTitle
        {
            get
            {
                return ResourceManager.GetString("SaveWarningTitle", resourceCulture);
            }
        }
        
        public static string Saving
        {
            get
            {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        public static string SavingChanges
        {
            get
            {
                return ResourceManager.GetString("SavingChanges", resourceCulture);
            }
        }
        
        public static string SavingSoundChanges
        {
            get
            {
                return ResourceManager.GetString("SavingSoundChanges", resourceCulture);
            }
        }
        
        public static string Schedule
        {
            get
            {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        public static string ScheduleHeader
        {
            get
            {
                return ResourceManager.GetString("ScheduleHeader", resourceCulture);
            }
        }
        
        public static string Schedules
        {
            get
            {
                return ResourceManager.GetString("Schedules", resourceCulture);
            }
        }
        
        public static string ScreenOrientationLandscape
        {
            get
            {
                return ResourceManager.GetString("ScreenOrientationLandscape", resourceCulture);
            }
        }
        
        public static string ScreenOrientationPortrait
        {
            get
            {
                return ResourceManager.GetString("ScreenOrientationPortrait", resourceCulture);
            }
        }
        
        public static string SDCard
        {
            get
            {
                return ResourceManager.GetString("SDCard", resourceCulture);
            }
        }
        
        public static string SdCardConnected
        {
            get
            {
                return ResourceManager.GetString("SdCardConnected", resourceCulture);
            }
        }
        
        public static string SdCardConnectionLost
        {
            get
            {
                return ResourceManager.GetString("SdCardConnectionLost", resourceCulture);
            }
        }
        
        public static string SdCardConnectionLostBody
        {
            get
            {
                return ResourceManager.GetString("SdCardConnectionLostBody", resourceCulture);
            }
        }
        
        public static string SDCardLocked
        {
            get
            {
                return ResourceManager.GetString("SDCardLocked", resourceCulture);
            }
        }
        
        public static string SDCardLockedStep
        {
            get
            {
                return ResourceManager.GetString("SDCardLockedStep", resourceCulture);
            }
        }
        
        public static string SDCardLockedStepsMac
        {
            get
            {
                return ResourceManager.GetString("SDCardLockedStepsMac", resourceCulture);
            }
        }
        
        public static string SDCardStorageStringFormat
        {
            get
            {
                return ResourceManager.GetString("SDCardStorageStringFormat", resourceCulture);
            }
        }
        
        public static string SDCardTooLarge
        {
            get
            {
                return ResourceManager.GetString("SDCardTooLarge", resourceCulture);
            }
        }
        
        public static string SDCardTooSmall
        {
            get
            {
                return ResourceManager.GetString("SDCardTooSmall", resourceCulture);
            }
        }
        
        public static string SDDetectedContentNote
        {
            get
            {
                return ResourceManager.GetString("SDDetectedContentNote", resourceCulture);
            }
        }
        
        public static string SDDetectedHeader
        {
            get
            {
                return ResourceManager.GetString("SDDetectedHeader", resourceCulture);
            }
        }
        
        public static string SDDetectedMessage
        {
            get
            {
                return ResourceManager.GetString("SDDetectedMessage", resourceCulture);
            }
        }
        
        public static string SDDetectedNote
        {
            get
            {
                return ResourceManager.GetString("SDDetectedNote", resourceCulture);
            }
        }
        
        public static string SDErrorCardLockedHeader
        {
            get
            {
                return ResourceManager.GetString("SDErrorCardLockedHeader", resourceCulture);
            }
        }
        
        public static string SDErrorCardLockedMacMessage
        {
            get
            {
                return ResourceManager.GetString("SDErrorCardLockedMacMessage", resourceCulture);
            }
        }
        
        public static string SDErrorCardLockedMessage
        {
            get
            {
                return ResourceManager.GetString("SDErrorCardLockedMessage", resourceCulture);
            }
        }
        
        public static string SDErrorCardLockedSteps
        {
            get
            {
                return ResourceManager.GetString("SDErrorCardLockedSteps", resourceCulture);
            }
        }
        
        public static string SDErrorIncompatibleCardHeader
        {
            get
            {
                return ResourceManager.GetString("SDErrorIncompatibleCardHeader", resourceCulture);
            }
        }
        
        public static string SDErrorIncompatibleCardMessage
        {
            get
            {
                return ResourceManager.GetString("SDErrorIncompatibleCardMessage", resourceCulture);
            }
        }
        
        public static string SDErrorNotFoundHeader
        {
            get
            {
                return ResourceManager.GetString("SDErrorNotFoundHeader", resourceCulture);
            }
        }
        
        public static string SDErrorNotFoundMessage
        {
            get
            {
                return ResourceManager.GetString("SDErrorNotFoundMessage", resourceCulture);
            }
        }
        
        public static string SDErrorTooBigHeader
        {
            get
            {
                return ResourceManager.GetString("SDErrorTooBigHeader", resourceCulture);
            }
        }
        
        public static string SDErrorTooBigMessage
        {
            get
            {
                return ResourceManager.GetString("SDErrorTooBigMessage", resourceCulture);
            }
        }
        
        public static string SDErrorTooSmallForContent
        {
            get
            {
                return ResourceManager.GetString("SDErrorTooSmallForContent", resourceCulture);
            }
        }
        
        public static string SDErrorTooSmallHeader
        {
            get
            {
                return ResourceManager.GetString("SDErrorTooSmallHeader", resourceCulture);
            }
        }
        
        public static string SDErrorTooSmallMessage
        {
            get
            {
                return ResourceManager.GetString("SDErrorTooSmallMessage", resourceCulture);
            }
        }
        
        public static string SDFoundContentMessage
        {
            get
            {
                return ResourceManager.GetString("SDFoundContentMessage", resourceCulture);
            }
        }
        
        public static string SDFoundHeader
        {
            get
            {
                return ResourceManager.GetString("SDFoundHeader", resourceCulture);
            }
        }
        
        public static string SDFoundMessage
        {
            get
            {
                return ResourceManager.GetString("SDFoundMessage", resourceCulture);
            }
        }
        
        public static string SDSearchingHeader
        {
            get
            {
                return ResourceManager.GetString("SDSearchingHeader", resourceCulture);
            }
        }
        
        public static string SDSearchingMessage
        {
            get
            {
                return ResourceManager.GetString("SDSearchingMessage", resourceCulture);
            }
        }
        
        public static string SDSearchingMessageFleet
        {
            get
            {
                return ResourceManager.GetString("SDSearchingMessageFleet", resourceCulture);
            }
        }
        
        public static string SDSearchingProgressText
        {
            get
            {
                return ResourceManager.GetString("SDSearchingProgressText", resourceCulture);
            }
        }
        
        public static string SDTooSmallMessage
        {
            get
            {
                return ResourceManager.GetString("SDTooSmallMessage", resourceCulture);
            }
        }
        
        public static string Search
        {
            get
            {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string SearchAgain
        {
            get
            {
                return ResourceManager.GetString("SearchAgain", resourceCulture);
            }
        }
        
        public static string SearchForDevicesButton
        {
            get
            {
                return ResourceManager.GetString("SearchForDevicesButton", resourceCulture);
            }
        }
        
        public static string SearchingForAnt
        {
            get
            {
                return ResourceManager.GetString("SearchingForAnt", resourceCulture);
            }
        }
        
        public static string SearchingForAttachedDevices
        {
            get
            {
                return ResourceManager.GetString("SearchingForAttachedDevices", resourceCulture);
            }
        }
        
        public static string SearchingForDevice
        {
            get
            {
                return ResourceManager.GetString("SearchingForDevice", resourceCulture);
            }
        }
        
        public static string SeeDetails
        {
            get
            {
                return ResourceManager.GetString("SeeDetails", resourceCulture);
            }
        }
        
        public static string SeeOptionsAndPricing
        {
            get
            {
                return ResourceManager.GetString("SeeOptionsAndPricing", resourceCulture);
            }
        }
        
        public static string SeeOtherOptions
        {
            get
            {
                return ResourceManager.GetString("SeeOtherOptions", resourceCulture);
            }
        }
        
        public static string SeePricing
        {
            get
            {
                return ResourceManager.GetString("SeePricing", resourceCulture);
            }
        }
        
        public static string SegmentLeaders
        {
            get
            {
                return ResourceManager.GetString("SegmentLeaders", resourceCulture);
            }
        }
        
        public static string Select
        {
            get
            {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectADevice
        {
            get
            {
                return ResourceManager.GetString("SelectADevice", resourceCulture);
            }
        }
        
        public static string SelectADeviceOneDownload
        {
            get
            {
                return ResourceManager.GetString("SelectADeviceOneDownload", resourceCulture);
            }
        }
        
        public static string SelectASound
        {
            get
            {
                return ResourceManager.GetString("SelectASound", resourceCulture);
            }
        }
        
        public static string SelectBackupToRestore
        {
            get
            {
                return ResourceManager.GetString("SelectBackupToRestore", resourceCulture);
            }
        }
        
        public static string SelectDate
        {
            get
            {
                return ResourceManager.GetString("SelectDate", resourceCulture);
            }
        }
        
        public static string SelectDrive
        {
            get
            {
                return ResourceManager.GetString("SelectDrive", resourceCulture);
            }
        }
        
        public static string Selected
        {
            get
            {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        public static string SelectedFleet
        {
            get
            {
                return ResourceManager.GetString("SelectedFleet", resourceCulture);
            }
        }
        
        public static string SelectRegionHeader
        {
            get
            {
                return ResourceManager.GetString("SelectRegionHeader", resourceCulture);
            }
        }
        
        public static string SelectTheLanguages
        {
            get
            {
                return ResourceManager.GetString("SelectTheLanguages", resourceCulture);
            }
        }
        
        public static string SelectYourLocation
        {
            get
            {
                return ResourceManager.GetString("SelectYourLocation", resourceCulture);
            }
        }
        
        public static string Send
        {
            get
            {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        public static string SendAndClose
        {
            get
            {
                return ResourceManager.GetString("SendAndClose", resourceCulture);
            }
        }
        
        public static string SendAndReopen
        {
            get
            {
                return ResourceManager.GetString("SendAndReopen", resourceCulture);
            }
        }
        
        public static string SendingFile
        {
            get
            {
                return ResourceManager.GetString("SendingFile", resourceCulture);
            }
        }
        
        public static string SendingFiles
        {
            get
            {
                return ResourceManager.GetString("SendingFiles", resourceCulture);
            }
        }
        
        public static string SendLogsText
        {
            get
            {
                return ResourceManager.GetString("SendLogsText", resourceCulture);
            }
        }
        
        public static string SendLogsToDorleren
        {
            get
            {
                return ResourceManager.GetString("SendLogsToDorleren", resourceCulture);
            }
        }
        
        public static string SendReports
        {
            get
            {
                return ResourceManager.GetString("SendReports", resourceCulture);
            }
        }
        
        public static string SendReportsBody
        {
            get
            {
                return ResourceManager.GetString("SendReportsBody", resourceCulture);
            }
        }
        
        public static string SendToDevice
        {
            get
            {
                return ResourceManager.GetString("SendToDevice", resourceCulture);
            }
        }
        
        public static string Sent
        {
            get
            {
                return ResourceManager.GetString("Sent", resourceCulture);
            }
        }
        
        public static string SentToEmailActivated
        {
            get
            {
                return ResourceManager.GetString("SentToEmailActivated", resourceCulture);
            }
        }
        
        public static string SentToEmailNotActivated
        {
            get
            {
                return ResourceManager.GetString("SentToEmailNotActivated", resourceCulture);
            }
        }
        
        public static string September
        {
            get
            {
                return ResourceManager.GetString("September", resourceCulture);
            }
        }
        
        public static string SerialNumber
        {
            get
            {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        public static string SerialNumberFormat
        {
            get
            {
                return ResourceManager.GetString("SerialNumberFormat", resourceCulture);
            }
        }
        
        public static string SerialNumberLabel
        {
            get
            {
                return ResourceManager.GetString("SerialNumberLabel", resourceCulture);
            }
        }
        
        public static string Server
        {
            get
            {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        public static string ServerCantAddDevice
        {
            get
            {
                return ResourceManager.GetString("ServerCantAddDevice", resourceCulture);
            }
        }
        
        public static string ServerError
        {
            get
            {
                return ResourceManager.GetString("ServerError", resourceCulture);
            }
        }
        
        public static string ServerErrorBody
        {
            get
            {
                return ResourceManager.GetString("ServerErrorBody", resourceCulture);
            }
        }
        
        public static string ServerErrorRepairXml
        {
            get
            {
                return ResourceManager.GetString("ServerErrorRepairXml", resourceCulture);
            }
        }
        
        public static string ServerErrorTitle
        {
            get
            {
                return ResourceManager.GetString("ServerErrorTitle", resourceCulture);
            }
        }
        
        public static string ServerUnavailableConsentBody
        {
            get
            {
                return ResourceManager.GetString("ServerUnavailableConsentBody", resourceCulture);
            }
        }
        
        public static string ServerUnavailableTitle
        {
            get
            {
                return ResourceManager.GetString("ServerUnavailableTitle", resourceCulture);
            }
        }
        
        public static string Settings
        {
            get
            {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SettingsFileNotFound
        {
            get
            {
                return ResourceManager.GetString("SettingsFileNotFound", resourceCulture);
            }
        }
        
        public static string SettingsLaunchExpressOnStartup
        {
            get
            {
                return ResourceManager.GetString("SettingsLaunchExpressOnStartup", resourceCulture);
            }
        }
        
        public static string SettingsLaunchOnDeviceConnect
        {
            get
            {
                return ResourceManager.GetString("SettingsLaunchOnDeviceConnect", resourceCulture);
            }
        }
        
        public static string SettingsRunInBackground
        {
            get
            {
                return ResourceManager.GetString("SettingsRunInBackground", resourceCulture);
            }
        }
        
        public static string SettingsUpdateOnNewVersion
        {
            get
            {
                return ResourceManager.GetString("SettingsUpdateOnNewVersion", resourceCulture);
            }
        }
        
        public static string SetupComplete
        {
            get
            {
                return ResourceManager.GetString("SetupComplete", resourceCulture);
            }
        }
        
        public static string SetupCompleteConnectMessage
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteConnectMessage", resourceCulture);
            }
        }
        
        public static string SetupCompleteDeviceRegistered
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteDeviceRegistered", resourceCulture);
            }
        }
        
        public static string SetupCompleteGoBeActive
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteGoBeActive", resourceCulture);
            }
        }
        
        public static string SetupCompleteHeader
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteHeader", resourceCulture);
            }
        }
        
        public static string SetupCompleteMenuBody
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteMenuBody", resourceCulture);
            }
        }
        
        public static string SetupCompleteMenuTitle
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteMenuTitle", resourceCulture);
            }
        }
        
        public static string SetupCompleteRegistered
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteRegistered", resourceCulture);
            }
        }
        
        public static string SetupCompleteTimersBody
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteTimersBody", resourceCulture);
            }
        }
        
        public static string SetupCompleteTimersTitle
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteTimersTitle", resourceCulture);
            }
        }
        
        public static string SetupCompleteVivomoveStep3
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteVivomoveStep3", resourceCulture);
            }
        }
        
        public static string SetupCompleteWellnessConnectMessage
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteWellnessConnectMessage", resourceCulture);
            }
        }
        
        public static string SetupCompleteWellnessStep1
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteWellnessStep1", resourceCulture);
            }
        }
        
        public static string SetupCompleteWellnessStep2
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteWellnessStep2", resourceCulture);
            }
        }
        
        public static string SetupCompleteWellnessStep3
        {
            get
            {
                return ResourceManager.GetString("SetupCompleteWellnessStep3", resourceCulture);
            }
        }
        
        public static string SetupOptions
        {
            get
            {
                return ResourceManager.GetString("SetupOptions", resourceCulture);
            }
        }
        
        public static string ShopByCategory
        {
            get
            {
                return ResourceManager.GetString("ShopByCategory", resourceCulture);
            }
        }
        
        public static string ShopForMapUpdates
        {
            get
            {
                return ResourceManager.GetString("ShopForMapUpdates", resourceCulture);
            }
        }
        
        public static string ShopNow
        {
            get
            {
                return ResourceManager.GetString("ShopNow", resourceCulture);
            }
        }
        
        public static string ShortNameInvalid
        {
            get
            {
                return ResourceManager.GetString("ShortNameInvalid", resourceCulture);
            }
        }
        
        public static string ShowInFinder
        {
            get
            {
                return ResourceManager.GetString("ShowInFinder", resourceCulture);
            }
        }
        
        public static string SideSwipeBody
        {
            get
            {
                return ResourceManager.GetString("SideSwipeBody", resourceCulture);
            }
        }
        
        public static string SideSwipeTitle
        {
            get
            {
                return ResourceManager.GetString("SideSwipeTitle", resourceCulture);
            }
        }
        
        public static string SignIn
        {
            get
            {
                return ResourceManager.GetString("SignIn", resourceCulture);
            }
        }
        
        public static string SignInToContinue
        {
            get
            {
                return ResourceManager.GetString("SignInToContinue", resourceCulture);
            }
        }
        
        public static string SignInToSeePurchases
        {
            get
            {
                return ResourceManager.GetString("SignInToSeePurchases", resourceCulture);
            }
        }
        
        public static string SignOut
        {
            get
            {
                return ResourceManager.GetString("SignOut", resourceCulture);
            }
        }
        
        public static string SimilarDeviceFoundBody
        {
            get
            {
                return ResourceManager.GetString("SimilarDeviceFoundBody", resourceCulture);
            }
        }
        
        public static string SimilarDeviceFoundHeader
        {
            get
            {
                return ResourceManager.GetString("SimilarDeviceFoundHeader", resourceCulture);
            }
        }
        
        public static string SimilarDevicesFoundBody
        {
            get
            {
                return ResourceManager.GetString("SimilarDevicesFoundBody", resourceCulture);
            }
        }
        
        public static string SimilarDevicesFoundHeader
        {
            get
            {
                return ResourceManager.GetString("SimilarDevicesFoundHeader", resourceCulture);
            }
        }
        
        public static string Skip
        {
            get
            {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }
        
        public static string SkipRegistration
        {
            get
            {
                return ResourceManager.GetString("SkipRegistration", resourceCulture);
            }
        }
        
        public static string SkipThisStep
        {
            get
            {
                return ResourceManager.GetString("SkipThisStep", resourceCulture);
            }
        }
        
        public static string Software
        {
            get
            {
                return ResourceManager.GetString("Software", resourceCulture);
            }
        }
        
        public static string SoftwareDownload
        {
            get
            {
                return ResourceManager.GetString("SoftwareDownload", resourceCulture);
            }
        }
        
        public static string SoftwareFleet
        {
            get
            {
                return ResourceManager.GetString("SoftwareFleet", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateMultiple
        {
            get
            {
                return ResourceManager.GetString("SoftwareUpdateMultiple", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateRequiredBody
        {
            get
            {
                return ResourceManager.GetString("SoftwareUpdateRequiredBody", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateRequiredTitle
        {
            get
            {
                return ResourceManager.GetString("SoftwareUpdateRequiredTitle", resourceCulture);
            }
        }
        
        public static string SoftwareUpdates
        {
            get
            {
                return ResourceManager.GetString("SoftwareUpdates", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateSingle
        {
            get
            {
                return ResourceManager.GetString("SoftwareUpdateSingle", resourceCulture);
            }
        }
        
        public static string SoftwareVersion
        {
            get
            {
                return ResourceManager.GetString("SoftwareVersion", resourceCulture);
            }
        }
        
        public static string SoftwareVersionLabel
        {
            get
            {
                return ResourceManager.GetString("SoftwareVersionLabel", resourceCulture);
            }
        }
        
        public static string SomeChangesNotApplied
        {
            get
            {
                return ResourceManager.GetString("SomeChangesNotApplied", resourceCulture);
            }
        }
        
        public static string SomeFeaturesUnavailable
        {
            get
            {
                return ResourceManager.GetString("SomeFeaturesUnavailable", resourceCulture);
            }
        }
        
        public static string SomePricingNotAvailableBanner
        {
            get
            {
                return ResourceManager.GetString("SomePricingNotAvailableBanner", resourceCulture);
            }
        }
        
        public static string Songs
        {
            get
            {
                return ResourceManager.GetString("Songs", resourceCulture);
            }
        }
        
        public static string SongsLowercase
        {
            get
            {
                return ResourceManager.GetString("SongsLowercase", resourceCulture);
            }
        }
        
        public static string SorryEncounteredError
        {
            get
            {
                return ResourceManager.GetString("SorryEncounteredError", resourceCulture);
            }
        }
        
        public static string Sort
        {
            get
            {
                return ResourceManager.GetString("Sort", resourceCulture);
            }
        }
        
        public static string SoundFileDeviceSpaceError
        {
            get
            {
                return ResourceManager.GetString("SoundFileDeviceSpaceError", resourceCulture);
            }
        }
        
        public static string SoundFileFormatError
        {
            get
            {
                return ResourceManager.GetString("SoundFileFormatError", resourceCulture);
            }
        }
        
        public static string SoundFileMaxSizeError
        {
            get
            {
                return ResourceManager.GetString("SoundFileMaxSizeError", resourceCulture);
            }
        }
        
        public static string SoundFileTypeError
        {
            get
            {
                return ResourceManager.GetString("SoundFileTypeError", resourceCulture);
            }
        }
        
        public static string SoundLibrary
        {
            get
            {
                return ResourceManager.GetString("SoundLibrary", resourceCulture);
            }
        }
        
        public static string SoundsDescription
        {
            get
            {
                return ResourceManager.GetString("SoundsDescription", resourceCulture);
            }
        }
        
        public static string SoundsTitle
        {
            get
            {
                return ResourceManager.GetString("SoundsTitle", resourceCulture);
            }
        }
        
        public static string SpokenWordGenre
        {
            get
            {
                return ResourceManager.GetString("SpokenWordGenre", resourceCulture);
            }
        }
        
        public static string Sport
        {
            get
            {
                return ResourceManager.GetString("Sport", resourceCulture);
            }
        }
        
        public static string SquirrelInstallWelcome
        {
            get
            {
                return ResourceManager.GetString("SquirrelInstallWelcome", resourceCulture);
            }
        }
        
        public static string SquirrelUpdateFoundToolTip
        {
            get
            {
                return ResourceManager.GetString("SquirrelUpdateFoundToolTip", resourceCulture);
            }
        }
        
        public static string StartingAnActivityBody
        {
            get
            {
                return ResourceManager.GetString("StartingAnActivityBody", resourceCulture);
            }
        }
        
        public static string StartingAnActivityTitle
        {
            get
            {
                return ResourceManager.GetString("StartingAnActivityTitle", resourceCulture);
            }
        }
        
        public static string Status
        {
            get
            {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Stay
        {
            get
            {
                return ResourceManager.GetString("Stay", resourceCulture);
            }
        }
        
        public static string Step1
        {
            get
            {
                return ResourceManager.GetString("Step1", resourceCulture);
            }
        }
        
        public static string Step2
        {
            get
            {
                return ResourceManager.GetString("Step2", resourceCulture);
            }
        }
        
        public static string Step3
        {
            get
            {
                return ResourceManager.GetString("Step3", resourceCulture);
            }
        }
        
        public static string Step4
        {
            get
            {
                return ResourceManager.GetString("Step4", resourceCulture);
            }
        }
        
        public static string StepDataNoteBody
        {
            get
            {
                return ResourceManager.GetString("StepDataNoteBody", resourceCulture);
            }
        }
        
        public static string StepDataNoteTitle
        {
            get
            {
                return ResourceManager.GetString("StepDataNoteTitle", resourceCulture);
            }
        }
        
        public static string StepTitleFormat
        {
            get
            {
                return ResourceManager.GetString("StepTitleFormat", resourceCulture);
            }
        }
        
        public static string StorageLimitReached
        {
            get
            {
                return ResourceManager.GetString("StorageLimitReached", resourceCulture);
            }
        }
        
        public static string StorageLimitReachedBody
        {
            get
            {
                return ResourceManager.GetString("StorageLimitReachedBody", resourceCulture);
            }
        }
        
        public static string StoreDeleteTooltip
        {
            get
            {
                return ResourceManager.GetString("StoreDeleteTooltip", resourceCulture);
            }
        }
        
        public static string StoreInstallTooltip
        {
            get
            {
                return ResourceManager.GetString("StoreInstallTooltip", resourceCulture);
            }
        }
        
        public static string StorePodDescription
        {
            get
            {
                return ResourceManager.GetString("StorePodDescription", resourceCulture);
            }
        }
        
        public static string StorePodTitle
        {
            get
            {
                return ResourceManager.GetString("StorePodTitle", resourceCulture);
            }
        }
        
        public static string StoreUnavailableTitle
        {
            get
            {
                return ResourceManager.GetString("StoreUnavailableTitle", resourceCulture);
            }
        }
        
        public static string SubmitButton
        {
            get
            {
                return ResourceManager.GetString("SubmitButton", resourceCulture);
            }
        }
        
        public static string SubscriptionFound
        {
            get
            {
                return ResourceManager.GetString("SubscriptionFound", resourceCulture);
            }
        }
        
        public static string SubscriptionNotFound
        {
            get
            {
                return ResourceManager.GetString("SubscriptionNotFound", resourceCulture);
            }
        }
        
        public static string Subscriptions
        {
            get
            {
                return ResourceManager.GetString("Subscriptions", resourceCulture);
            }
        }
        
        public static string SubscriptionUpdateSuccess
        {
            get
            {
                return ResourceManager.GetString("SubscriptionUpdateSuccess", resourceCulture);
            }
        }
        
        public static string Success
        {
            get
            {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string Sunday
        {
            get
            {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        public static string SuperBarAvailable
        {
            get
            {
                return ResourceManager.GetString("SuperBarAvailable", resourceCulture);
            }
        }
        
        public static string SuperBarMaps
        {
            get
            {
                return ResourceManager.GetString("SuperBarMaps", resourceCulture);
            }
        }
        
        public static string SuperBarOther
        {
            get
            {
                return ResourceManager.GetString("SuperBarOther", resourceCulture);
            }
        }
        
        public static string SwipeToNavigateBody
        {
            get
            {
                return ResourceManager.GetString("SwipeToNavigateBody", resourceCulture);
            }
        }
    }
}

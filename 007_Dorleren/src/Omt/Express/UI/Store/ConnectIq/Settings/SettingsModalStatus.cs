/*
 * Outcomes of a settings modal: saved, failed saving, settings not found, failed loading, or data
 * too large.
 */
namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    public enum SettingsModalStatus
    {
        Unknown = 0,
        SuccessSaving = 1,
        ErrorFailedSaving = 2,
        Error404SettingsNotFound = 3,
        ErrorFailedToLoad = 4,
        ErrorDataExceeds8KB = 5,
    }
}

/*
 * Describes one device setting by type, scope and FIT file type, compared by value.
 */
namespace DeviceManagement.Fit
{
    public record DeviceFitSetting(FitSettingType Type, FitSettingScope Scope, string FitFileType)
    {
    }
}

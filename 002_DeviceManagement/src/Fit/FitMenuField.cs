/*
 * A menu entry for one setting type, with flags naming the configurations it applies to.
 */
namespace DeviceManagement.Fit
{
    public record FitMenuField(FitSettingType Type, FitSettingApplicability Applicability)
    {
    }
}

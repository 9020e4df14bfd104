/*
 * Automatic bike light controller options as ushort values, from OnOff 0 through BeamMode 3.
 */
namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    public enum BikelightControllerAutoSettings : ushort
    {
        OnOff,
        LightIntensity,
        TurnSignalCancellation,
        BeamMode,
    }
}

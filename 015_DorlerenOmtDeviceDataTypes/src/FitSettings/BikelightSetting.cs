namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    /// <summary>
    /// These values represent the fit definition .fidml "autoSettings" values.  They are integers to allow for them to map to a fidml
    /// enum with the type, and the name as a string.
    /// </summary>
    public enum BikelightAutoSettings : ushort
    {
        Deceleration = 0,
        PowerConservation = 1
    }

    /// <summary>
    /// These values represent the fit definition .fidml "button" values.  They are integers to allow for them to map to a fidml enum
    /// with the type, and the name as a string.
    /// </summary>
    public enum BikelightButtonSettings : ushort
    {
        Overdrive = 0,
        High = 1,
        Medium = 2,
        Low = 3,
        Flashing = 4
    }

    /// <summary>
    /// These values represent the fit defintion .fidml "controllerAuto" values.  They are integers to allow for them to map to a fidml enum
    /// with the type, and the name as a string.
    /// </summary>
    public enum BikelightControllerAutoSettings : ushort
    {
        OnOff = 0,
        LightIntensity = 1,
        TurnSignalCancellation = 2,
        BeamMode = 3
    }
}

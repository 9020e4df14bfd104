/*
 * Device kinds the add-device help can show; None is what ResetSession sets.
 */
namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public enum AddHelpDevice
    {
        None,
        Vivofit,
        Vivoactive,
        Vivomove,
        Vivosmart,
        IndexScale,
        Vector,
        InDashSystem,
        AutomotivePnd,
        Vessel,
        Other
    }
}

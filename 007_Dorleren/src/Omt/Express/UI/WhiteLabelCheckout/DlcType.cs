/*
 * Names the two content kinds handled at checkout: safety cameras and traffic.
 */
namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public enum DlcType
    {
        SafetyCamera,
        Traffic
    }
}

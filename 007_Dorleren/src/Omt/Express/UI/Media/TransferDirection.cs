/*
 * Whether a media transfer sends items or removes them.
 */
namespace Dorleren.Omt.Express.UI.Media
{
    public enum TransferDirection
    {
        Send,
        Remove
    }
}

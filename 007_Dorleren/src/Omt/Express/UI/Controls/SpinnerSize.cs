/*
 * Size choices for a spinner control, from inline up to large.
 */
namespace Dorleren.Omt.Express.UI.Controls
{
    public enum SpinnerSize
    {
        Inline,
        Small,
        Normal,
        Large
    }
}

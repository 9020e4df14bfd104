/*
 * Describes one option in a selection list, with text, images and a select command. Only the
 * disabled flag can be set from outside.
 */
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public interface ISelectableItem
    {
        string Title { get; }
        string Description { get; }
        Image Thumbnail { get; }
        Image DetailedImage { get; }
        string SelectButtonText { get; }
        bool IsSelected { get; }
        bool IsDisabled { get; set; }
        ICommand SelectCommand { get; }
    }
}

/*
 * A shop category tile: normal and highlight icon sources, a title, and a command to select the
 * category.
 */
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Store.Categories
{
    public interface IShopCategoryPod
    {
        string IconSource { get; }
        string IconHighlightSource { get; }
        string Title { get; }
        ICommand SelectCategoryCommand { get; }
    }
}

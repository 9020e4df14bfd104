/*
 * Read-only contract for an item with highlight and icon paths, title, body text and a click
 * command.
 */
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    interface IActionPodItem
    {
        string HighlightPath { get; }
        string IconPath { get; }
        string Title { get; }
        string Body { get; }
        ICommand ClickCommand { get; }
    }
}

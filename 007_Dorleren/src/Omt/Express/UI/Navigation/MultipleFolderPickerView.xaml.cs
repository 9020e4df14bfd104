/*
 * Code-behind for the folder picker tree. Expanding an item loads that folder's subfolders on
 * demand. A one-shot flag expands only the first item the event setter reports.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation;

/// <summary>
/// Interaction logic for MultipleFolderPickerView.xaml
/// </summary>
public partial class MultipleFolderPickerView : UserControl
{
    /// <summary>
    /// Set once, so only the first item the handler runs for is expanded automatically.
    /// </summary>
    private bool _firstExpanded;

    public MultipleFolderPickerView() => InitializeComponent();

    public Visibility ButtonVisibility { get; set; }

    private void OnTreeViewItemExpanded(object sender, RoutedEventArgs e)
    {
        var item = (TreeViewItem)sender;
        var node = (DirectoryNode)item.DataContext;
        // Load returns at once after the first call, so expanding the same item again does not
        // reread the disk.
        node.Load();
    }

    private void EventSetter_OnHandler(object sender, RoutedEventArgs e)
    {
        if (_firstExpanded)
            return;

        _firstExpanded = true;
        ((TreeViewItem)sender).IsExpanded = true;
    }
}

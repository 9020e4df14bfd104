/*
 * Makes a left click inside a music tree row toggle that row's expansion whenever the row's
 * MusicItemViewModel reports it is collapsible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
 
namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// Interaction logic for MyMusicTabView.xaml
    /// </summary>
	public partial class MyMusicTabView : UserControl
	{
		public MyMusicTabView()
		{
			this.InitializeComponent();
		}

		private void TreeViewItem_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	    {
		    var item = VisualUpwardSearch(e.OriginalSource as DependencyObject);
		    if ((item.DataContext as MusicItemViewModel)?.IsCollapsable == true)
		    {
			    item.IsExpanded = !item.IsExpanded;
		    }
		    // Set for every click, so the tree's own mouse-down handling never runs here.
		    e.Handled = true;
		}

	    private TreeViewItem VisualUpwardSearch(DependencyObject source)
	    {
		    // Climbs visual parents from the clicked element to the nearest enclosing
		    // TreeViewItem, returning null if none.
		    while (source != null && !(source is TreeViewItem))
		    {
			    source = VisualTreeHelper.GetParent(source);
		    }
		    return source as TreeViewItem;
	    }
    }
}

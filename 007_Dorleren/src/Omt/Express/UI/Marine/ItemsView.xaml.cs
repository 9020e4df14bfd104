/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
namespace Dorleren.Omt.Express.UI.Marine
{
    using System.Windows.Controls;

    public partial class ItemsView
        : UserControl
    {
        public ItemsView()
            : base()
        {
            this.InitializeComponent();
        }
    }
}

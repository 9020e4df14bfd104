/*
 * Code-behind for the update-complete view; its constructor only loads the XAML-defined content
 * through InitializeComponent and adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Interaction logic for GenericUpdateCompleteView.xaml
    /// </summary>
    public partial class GenericUpdateCompleteView : UserControl
    {
        public GenericUpdateCompleteView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control whose constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Golf
{
    /// <summary>
    /// Interaction logic for GolfChooseMapView.xaml
    /// </summary>
    public partial class GolfChooseMapView : UserControl
    {
        public GolfChooseMapView()
        {
            InitializeComponent();
        }
    }
}

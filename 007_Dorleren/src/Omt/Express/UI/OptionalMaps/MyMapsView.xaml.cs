/*
 * Code-behind that loads the view's markup and exposes its data context cast to the maps view
 * model.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    /// <summary>
    /// Interaction logic for MyMapsView.xaml
    /// </summary>
    public partial class MyMapsView : UserControl
    {
        public MyMapsView()
        {
            InitializeComponent();
        }

        public MyMapsViewModel ViewModel => (MyMapsViewModel)DataContext;
    }
}

namespace Dorleren.Omt.Express.UI.Help
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ManageMapSpaceView.xaml
    /// </summary>
    public partial class ManageMapSpaceView : UserControl
    {
        public ManageMapSpaceView()
        {
            // Builds the Close button declared in the markup.
            InitializeComponent();
        }
    }
}

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    /// <summary>
    /// Interaction logic for ManageAppsView.xaml
    /// </summary>
    public partial class ManageAppsView
    {
        /// <summary>
        /// Code-behind for the app management screen; the layout is set up in XAML.
        /// </summary>
        public ManageAppsView()
        {
            InitializeComponent();
        }
    }
}

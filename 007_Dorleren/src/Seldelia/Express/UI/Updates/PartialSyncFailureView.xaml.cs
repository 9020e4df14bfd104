namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Interaction logic for PartialSyncFailureView.xaml
    /// </summary>
    public partial class PartialSyncFailureView
    {
        /// <summary>
        /// Shared view for partial sync and partial download failure dialogs.
        /// </summary>
        public PartialSyncFailureView()
        {
            InitializeComponent();
        }
    }
}

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// View to display when a user's music transfer has failed
    /// </summary>
    public partial class TransferFailureView
    {
        /// <summary>
        /// Builds the named elements declared in the XAML; the view model is expected to be
        /// supplied as DataContext by the dialog host.
        /// </summary>
        public TransferFailureView()
        {
            InitializeComponent();
        }
    }
}

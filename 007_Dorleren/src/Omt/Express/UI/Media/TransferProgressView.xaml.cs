namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// View for the user to show how a recent music content transfer is progressing
    /// </summary>
    public partial class TransferProgressView
    {
        /// <summary>
        /// Builds the progress bar and text elements declared in the XAML.
        /// </summary>
        public TransferProgressView()
        {
            InitializeComponent();
        }
    }
}

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Interaction logic for WizardOperationProgressView.xaml
    /// </summary>
    public partial class WizardOperationProgressView
    {
        /// <summary>
        /// Its view is an empty grid.
        /// </summary>
        public WizardOperationProgressView()
        {
            InitializeComponent();
        }
    }
}

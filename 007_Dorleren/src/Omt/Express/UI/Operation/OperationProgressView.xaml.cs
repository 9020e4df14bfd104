namespace Dorleren.Omt.Express.UI.Operation
{
    /// <summary>
    ///     Interaction logic for OperationProgressView.xaml
    /// </summary>
    public partial class OperationProgressView
    {
        /// <summary>
        /// Code-behind only loads the XAML.
        /// </summary>
        public OperationProgressView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    /// <summary>
    /// Interaction logic for UpdatableSdOperationProgressView.xaml
    /// </summary>
    public partial class UpdatableSdOperationProgressView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the view model supplies all behaviour.
        /// </summary>
        public UpdatableSdOperationProgressView()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for the important-notes view; it only loads its XAML-defined content.
 */
namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    public partial class UpdatableSdImportantNotesView : System.Windows.Controls.UserControl
    {
        public UpdatableSdImportantNotesView()
        {
            InitializeComponent();
        }
    }
}

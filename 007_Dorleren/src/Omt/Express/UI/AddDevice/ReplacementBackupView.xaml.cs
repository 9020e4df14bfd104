/*
 * Code-behind of the replacement backup page, which only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public partial class ReplacementBackupView : UserControl
    {
        public ReplacementBackupView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the crash report view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.ErrorHandling
{
    public partial class CrashReportView : UserControl
    {
        public CrashReportView()
        {
            InitializeComponent();
        }
    }
}

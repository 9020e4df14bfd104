/*
 * Code-behind for the SD confirmation view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public partial class SdConfirmationView : UserControl
    {
        public SdConfirmationView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind of the pairing page, which only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public partial class PairingView : UserControl
    {
        public PairingView()
        {
            InitializeComponent();
        }
    }
}

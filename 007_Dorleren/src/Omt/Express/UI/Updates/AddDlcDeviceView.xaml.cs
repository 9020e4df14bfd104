/*
 * Code-behind that only loads the markup of this partial view.
 */
namespace Dorleren.Omt.Express.UI.Updates
{
    public partial class AddDlcDeviceView
    {
        public AddDlcDeviceView()
        {
            InitializeComponent();
        }
    }
}

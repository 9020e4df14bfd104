/*
 * Code-behind of the signed-in marine account page; it only loads markup.
 */
namespace Dorleren.Omt.Express.UI.AddVessel
{
    public partial class MarineAccountSignedInView
    {
        public MarineAccountSignedInView()
        {
            InitializeComponent();
        }
    }
}

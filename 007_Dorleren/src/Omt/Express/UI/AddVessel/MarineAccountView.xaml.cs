/*
 * Code-behind of the marine account sign-in page; it only loads markup.
 */
namespace Dorleren.Omt.Express.UI.AddVessel
{
    public partial class MarineAccountView
    {
        public MarineAccountView()
        {
            InitializeComponent();
        }
    }
}

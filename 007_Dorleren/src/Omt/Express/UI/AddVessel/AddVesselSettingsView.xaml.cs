/*
 * Code-behind of the vessel settings page; it only loads its markup.
 */
namespace Dorleren.Omt.Express.UI.AddVessel
{
    public partial class AddVesselSettingsView
    {
        public AddVesselSettingsView()
        {
            InitializeComponent();
        }
    }
}

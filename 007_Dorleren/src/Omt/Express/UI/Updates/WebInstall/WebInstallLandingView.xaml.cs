/*
 * Holds a map update's manifest details together with its device installs. The landing view's
 * code-behind only loads its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// Immutable once constructed; both values are set only through the constructor.
    /// </summary>
    public class WebInstallInfo
    {
        public UI.Updates.Map.MapUpdateManifestDetails ManifestDetails { get; }
        public System.Collections.Generic.IReadOnlyList<Models.DeviceInstall> DeviceInstalls { get; }

        public WebInstallInfo(
            UI.Updates.Map.MapUpdateManifestDetails manifestDetails,
            System.Collections.Generic.IReadOnlyList<Models.DeviceInstall> deviceInstalls)
        {
            ManifestDetails = manifestDetails;
            DeviceInstalls = deviceInstalls;
        }
    }

    /// <summary>
    /// Interaction logic for WebInstallLandingView.xaml
    /// </summary>
    public partial class WebInstallLandingView : UserControl
    {
        public WebInstallLandingView()
        {
            InitializeComponent();
        }
    }
}

using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// The web install's screen for a device without the space an update needs; the update wizard
    /// hands it on to the map wizard of a web install.
    /// </summary>
    public class WebInstallSpaceViewModel : ViewModelBase
    {
    }
}

/*
 * Shows the card under its DisplayName with one fixed SD card icon for both the normal and
 * highlighted states. The pod is always enabled and does nothing when it appears.
 */
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// A dashboard pod for an updatable map SD card found with the device; clicking it opens the
    /// card's own dashboard.
    /// </summary>
    public class UpdatableSdCardLinkPodViewModel : ViewModelBase, IPrimaryPod
    {
        /// <summary>
        /// Pack URI root for images that are compiled into the application's resources.
        /// </summary>
        private const string RelativeGraphicPath = "pack://application:,,,/Resources/Graphics/";

        public delegate UpdatableSdCardLinkPodViewModel Factory(UpdatableSdCard updatableSdCard);

        public UpdatableSdCardLinkPodViewModel(UpdatableSdCard updatableSdCard, INavigationService navigationService)
        {
            UpdatableSdCard = updatableSdCard;
            // The card and the navigation service are captured here, so the command needs no state
            // of its own when it is clicked.
            ClickCommand = new RelayCommand(() => navigationService.NavigateToDashboard(updatableSdCard));
        }

        public UpdatableSdCard UpdatableSdCard { get; }

        public string Title => UpdatableSdCard.DisplayName;

        public string IconPath => RelativeGraphicPath + "Express_Icon_SD_Card.png";

        public string HighlightPath => IconPath;

        public bool IsEnabled => true;

        public ICommand ClickCommand { get; }

        public void OnAppear()
        {
        }
    }
}

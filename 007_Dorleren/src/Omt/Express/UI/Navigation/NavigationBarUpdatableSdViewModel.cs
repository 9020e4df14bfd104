/*
 * Navigation-bar entry for an updatable SD card: it copies the card's display name once at
 * construction and always reports itself as connected.
 */
using Dorleren.Omt.Express.Models;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public class NavigationBarUpdatableSdViewModel : ObservableObject
    {
        public delegate NavigationBarUpdatableSdViewModel Factory(UpdatableSdCard updatableSdCard);
        
        public NavigationBarUpdatableSdViewModel(UpdatableSdCard updatableSdCard)
        {
            DisplayName = updatableSdCard.DisplayName;
        }

        public bool IsConnected => true;
        public string DisplayName { get; }
    }
}

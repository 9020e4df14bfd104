/*
 * Presents an updatable SD card as a device hub item. Its display name and id come from the card,
 * and its tooltip always reads as connected. Selecting the item navigates to the card's dashboard
 * with no auth.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Auth;
using System;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public class UpdatableSdCardHubItemViewModel : ViewModelBase, IHubItem, IDisposable
    {
        private readonly UpdatableSdCard _updatableSdCard;
        private readonly INavigationService _navigationService;

        public UpdatableSdCardHubItemViewModel(UpdatableSdCard updatableSdCard, INavigationService navigationService)
        {
            _updatableSdCard = updatableSdCard;
            _navigationService = navigationService;
            ItemSelectedCommand = new RelayCommand(ItemSelected);
        }

        public string DisplayName => _updatableSdCard.DisplayName;

        public string ConnectionStatusToolTip => Resources.Connected;

        public ICommand ItemSelectedCommand { get; }

        public string ItemId => _updatableSdCard.CardId.ToString();

        /// <summary>
        /// No subscriptions or resources are held, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        private void ItemSelected()
        {
            // The null is cast to ITAuth so the compiler picks that NavigateToDashboard overload.
            _navigationService.NavigateToDashboard(_updatableSdCard, (ITAuth)null);
        }

        /// <summary>
        /// The delegate takes only the card, so whoever supplies it also provides the navigation
        /// service.
        /// </summary>
        public delegate UpdatableSdCardHubItemViewModel Factory(UpdatableSdCard updatableSdCard);
    }
}

/*
 * Dashboard tile whose click first shows a modal that returns a country, then navigates to a shop
 * category page that an owned factory builds for that country. A null country from the modal ends
 * the click with no navigation.
 */
using System;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Store.Categories;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Secondary tile that opens the shop for the device: the user picks the country to shop in,
    /// then the shop's category page opens for it.
    /// </summary>
    public class ShopPodViewModel : ViewModelBase, ISecondaryPod
    {
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// The factory takes the chosen country, so a category page is created for that country on
        /// each click.
        /// </summary>
        private readonly Func<ICountry, Owned<ShopCategoryViewModel>> m_shopFactory;

        public string HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Shop_Highlight.png";

        public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Shop_Normal.png";

        public string Title => Properties.Resources.ShopPodTitle;

        public string Body => Properties.Resources.ShopPodDescription;

        public bool IsEnabled { get; } = true;

        public ICommand ClickCommand { get; }

        public ShopPodViewModel(INavigationService navigationService, Func<ICountry, Owned<ShopCategoryViewModel>> shopFactory)
        {
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_shopFactory = shopFactory ?? throw new ArgumentNullException(nameof(shopFactory));
            ClickCommand = new RelayCommand(Click);
        }

        private void Click()
        {
            // The modal's result is the selected country; null means no country was chosen.
            var country = m_navigationService.ShowModal<PricesAndPaymentOptionsViewModel, ICountry>(true);
            if (country != null)
            {
                // The factory is called only with a non-null country, and each call yields a new
                // owned page.
                m_navigationService.Navigate(m_shopFactory(country));
            }
        }
    }
}

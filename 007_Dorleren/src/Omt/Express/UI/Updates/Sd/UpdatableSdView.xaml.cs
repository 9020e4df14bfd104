/*
 * Base view model for a page listing purchasable items, which subclasses fill by supplying part
 * numbers, item fetching, sign-in, sign-out and item selection. On forward navigation it first
 * shows a pricing dialog built from the part numbers. A country must come back from that dialog
 * before items are loaded into Purchasables. Discount-code validation later refetches the items
 * and replaces the list. Every change to Purchasables happens under _purchasablesLock, which is
 * also registered with WPF so bindings can read the collection safely across threads.
 */
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    public abstract class DlcPurchasablesViewModel : GalaSoft.MvvmLight.ViewModelBase, UI.Navigation.INavigateAware, UI.Navigation.INavigationListener
    {
        private const string ConditionsOfUseUrl = "https://static.vendor.example/pdfs/legal/Web_order_statement.pdf";

        private readonly ILogger<DlcPurchasablesViewModel> _logger;
        /// <summary>
        /// Shared with WPF through EnableCollectionSynchronization; any code that adds to or clears
        /// Purchasables must hold it.
        /// </summary>
        private readonly object _purchasablesLock = new object();

        protected readonly UI.Navigation.INavigationService _navigationService;
        private readonly UI.Util.ILinkProcess _linkProcess;
        private readonly WhiteLabelCheckout.PricesAndPaymentOptionsViewModel.Factory _pricesAndPaymentOptionsVmFactory;

        private bool _isSignedIn;
        /// <summary>
        /// Passed to the pricing dialog factory and joined with commas into error logs, for example
        /// "A,B".
        /// </summary>
        protected abstract string[] PartNumbers { get; }
        /// <summary>
        /// Receives null for the initial load and a list of codes when discounts are being
        /// validated.
        /// </summary>
        protected abstract Task<IPurchasableItem[]> GetPurchasablesAsync(System.Collections.Generic.IList<string> discountCodes);
        protected abstract Task SignInAsync(System.Threading.CancellationToken token);
        protected abstract Task SignOutAsync(System.Threading.CancellationToken token);
        protected abstract Task ItemSelectedAsync(IPurchasableItem item, System.Threading.CancellationToken token);

        public System.Windows.Input.ICommand SignInCommand { get; }
        public System.Windows.Input.ICommand SignOutCommand { get; }
        public System.Windows.Input.ICommand SelectItemCommand { get; }
        public System.Windows.Input.ICommand DiscountCodeCommand { get; }
        public System.Windows.Input.ICommand ConditionsOfUseCommand { get; }
        public bool IsSignedIn
        {
            get => _isSignedIn;
            protected set => Set(ref _isSignedIn, value);
        }

        public System.Collections.ObjectModel.ObservableCollection<IPurchasableItem> Purchasables { get; } = new System.Collections.ObjectModel.ObservableCollection<IPurchasableItem>();

        private Dorleren.Omt.Service.WhiteLabelCheckout.ICountry _country;
        public Dorleren.Omt.Service.WhiteLabelCheckout.ICountry Country
        {
            get => _country;
            private set => Set(ref _country, value);
        }

        public event EventHandler<UI.Navigation.NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        public bool CanGoBack => true;

        public bool CanGoBackToRoot => true;

        public DlcPurchasablesViewModel(
            ILogger<DlcPurchasablesViewModel> logger,
            UI.Navigation.INavigationService navigationService,
            UI.Util.ILinkProcess linkProcess,
            WhiteLabelCheckout.PricesAndPaymentOptionsViewModel.Factory pricesAndPaymentOptionsVmFactory)
        {
            _logger = logger;
            _navigationService = navigationService;
            _linkProcess = linkProcess;
            _pricesAndPaymentOptionsVmFactory = pricesAndPaymentOptionsVmFactory;

            SignInCommand = new UI.Adapters.AsyncCommand(SignInAsync);
            SignOutCommand = new UI.Adapters.AsyncCommand(SignOutAsync);
            SelectItemCommand = new UI.Adapters.AsyncCommand<IPurchasableItem>(ItemSelectedAsync);
            DiscountCodeCommand = new UI.Adapters.AsyncCommand<System.Collections.Generic.IEnumerable<string>, bool>(ValidateDiscountCodesAsync);
            ConditionsOfUseCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => { _linkProcess.Start(ConditionsOfUseUrl); });

            // Without this registration, changing the collection from a non-UI thread while it is
            // bound would fault in WPF.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(Purchasables, _purchasablesLock);
        }

        public async Task OnNavigatedToAsync(UI.Navigation.NavigationDirection direction)
        {
            // Only forward arrival loads items, so returning to this page by going back keeps the
            // list it already shows.
            if (direction != UI.Navigation.NavigationDirection.Forward)
            {
                return;
            }
            var result = _navigationService.ShowModal(_pricesAndPaymentOptionsVmFactory(PartNumbers));
            // Set before the null check, so a null result is also stored in Country.
            Country = result;
            // With no country from the dialog there is nothing to price, so the page leaves at
            // once.
            if (result == null)
            {
                _navigationService.GoBack();
                return;
            }
			try
			{
				// Items are added one at a time, each under the lock.
				foreach (var purchasable in await GetPurchasablesAsync(discountCodes: null))
				{
					lock (_purchasablesLock)
					{
						Purchasables.Add(purchasable);
					}
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, $"Failed to get {Country.Locale} purchasables for " + String.Join(",", PartNumbers));
				// After a fetch failure, a modal message is shown and then the page navigates
				// back.
				_navigationService.ShowModal(
					UI.Navigation.MessageViewModel.CreateSingleOptionMessage(
						Properties.Resources.PricingNotAvailable,
						Properties.Resources.PricingNotAvailableMarineBody,
						Properties.Resources.OkButton),
					true);
				_navigationService.GoBack();
			}
		}
			
		private async Task<bool> ValidateDiscountCodesAsync(System.Collections.Generic.IEnumerable<string> discountCodes, System.Threading.CancellationToken token)
		{
			try
			{
				// A null discountCodes makes ToList throw inside the try, so the call logs the
				// error and returns false.
				var newPurchasables = await GetPurchasablesAsync(discountCodes.ToList());
				// A null or empty result leaves the current list untouched and returns false.
				if (newPurchasables != null && newPurchasables.Length != 0)
				{
					// The clear and refill share one lock, so a binding never reads a
					// half-replaced list.
					lock (_purchasablesLock)
					{
						Purchasables.Clear();
						foreach (var purchasable in newPurchasables)
						{
							Purchasables.Add(purchasable);
						}
					}
					return true;
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, $"Failed to get {Country.Locale} purchasables with discount code for " + String.Join(",", PartNumbers));
			}
			return false;
		}

        /// <summary>
        /// Always allows navigation away from the page.
        /// </summary>
        public bool OnNavigateAway(UI.Navigation.NavigationDirection direction, UI.Navigation.NavigationArgs args)
        {
            return true;
        }
	}
}

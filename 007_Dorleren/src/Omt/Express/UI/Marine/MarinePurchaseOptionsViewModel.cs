/*
 * Builds one purchase option per chart that has an update, then prices the options that are not
 * free in the account's country, one request at a time. If the account has no country, nothing is
 * priced until the locale modal returns one, which starts a new pricing pass. An option can be
 * selected once it is free or priced, and selecting it opens the white-label checkout wizard
 * modally for the account, the option and the country.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.MarineChartService;
using Networking.Omt.Dto.ShopService;
using NLog;
using Country = Dorleren.Omt.Express.UI.WhiteLabelCheckout.Country;
using ICountry = Dorleren.Omt.Express.UI.WhiteLabelCheckout.ICountry;

namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// The chart updates the account can buy or download, priced in the account's country (the
    /// locale button picks another). Choosing one opens checkout for it.
    /// </summary>
    public class MarinePurchaseOptionsViewModel : ViewModelBase
    {
        private const string TermsAndConditionsUrl = "https://www.mapmaker.example/terms";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ChartsForCustomerResponse m_charts;
        private readonly IAccount m_account;
        private readonly INavigationService m_navigationService;
        private readonly IShopService m_shopService;
        private readonly Func<WhiteLabelCheckoutRequest, WhiteLabelCheckoutWizardViewModel> m_wlcWizardFactory;
        /// <summary>
        /// The country used for pricing and checkout; it is null until the account or the locale
        /// modal supplies one.
        /// </summary>
        private ICountry m_country;

        public ObservableCollection<MarinePurchaseOptionModel> Options { get; } = new ObservableCollection<MarinePurchaseOptionModel>();

        public ICountry Country
        {
            get => m_country;
            private set => Set(() => Country, ref m_country, value);
        }

        public TaskAdapter LoadTask { get; private set; }

        public ICommand SelectItemCommand { get; }

        public ICommand LocaleCommand { get; }

        public ICommand TermsAndConditionsCommand { get; }

        public MarinePurchaseOptionsViewModel(
            ChartsForCustomerResponse charts,
            IAccount account,
            INavigationService navigationService,
            IShopService shopService,
            ILinkProcess linkProcess,
            Func<WhiteLabelCheckoutRequest, WhiteLabelCheckoutWizardViewModel> wlcWizardFactory)
        {
            m_charts = charts ?? throw new ArgumentNullException(nameof(charts));
            m_account = account ?? throw new ArgumentNullException(nameof(account));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_shopService = shopService ?? throw new ArgumentNullException(nameof(shopService));
            m_wlcWizardFactory = wlcWizardFactory ?? throw new ArgumentNullException(nameof(wlcWizardFactory));
            // linkProcess is not stored: it is only null-checked here and captured by the terms
            // command.
            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            // The account's locale and name are wrapped as a checkout country; if the account has
            // no country, Country stays null.
            if (account.Country != null)
            {
                m_country = new Country(new WhiteLabelCheckoutCountry { Locale = account.Country.Locale, Name = account.Country.Name });
            }

            // Only charts with an Update become options; a null Charts list gives no options.
            Options = new ObservableCollection<MarinePurchaseOptionModel>(
                (charts.Charts ?? Enumerable.Empty<Chart>()).Where(c => c.Update != null).Select(c => new MarinePurchaseOptionModel(c)));

            // Selection is enabled only for free options or options that have a price, so a paid
            // option that was never priced cannot reach checkout.
            SelectItemCommand = new RelayCommand<MarinePurchaseOptionModel>(OnItemSelected, item => item != null && (item.IsFree || item.HasPrice));
            LocaleCommand = new RelayCommand(ChooseCountry);
            TermsAndConditionsCommand = new RelayCommand(() => linkProcess.TryStart(TermsAndConditionsUrl, null));
            LoadTask = new TaskAdapter(LoadPricesAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        private void ChooseCountry()
        {
            var country = m_navigationService.ShowModal<PricesAndPaymentOptionsViewModel, ICountry>(true);
            // A null result leaves the current country and prices untouched.
            if (country == null)
            {
                return;
            }

            Country = country;
            // The LoadTask setter raises no change notification, so the new adapter is announced
            // explicitly. This pass is built without the minimum-time argument.
            LoadTask = new TaskAdapter(LoadPricesAsync());
            RaisePropertyChanged(() => LoadTask);
        }

        /// <summary>
        /// Prices the options that are not free in the current country; an option whose price
        /// can't be had keeps the pricing prompt.
        /// </summary>
        private async Task LoadPricesAsync()
        {
            // With no country there is no pricing, and every option keeps its unpriced state.
            if (Country == null)
            {
                return;
            }

            // Free options need no price. Each paid option is requested for quantity 1 in
            // Country's locale, and each request is awaited before the next, so three paid options
            // mean three requests in sequence.
            foreach (var option in Options.Where(o => !o.IsFree))
            {
                option.IsLoading = true;
                try
                {
                    option.PricedCartLine = await m_shopService.GetProductPriceAsync(new ProductPriceRequest(Country.Locale, new Product(option.PartNumber, 1), null));
                }
                catch (Exception e)
                {
                    Logger.Warn(e, $"No price for {option.PartNumber} in {Country.Locale}");
                }
                finally
                {
                    // Done in finally so the option's loading state clears on both success and
                    // failure.
                    option.IsLoading = false;
                }
            }
        }

        private void OnItemSelected(MarinePurchaseOptionModel item)
        {
            // For a free option Country can still be null here, because selecting a free option
            // does not need a price.
            var request = new WhiteLabelCheckoutRequest(m_account, item, null, Country, WhiteLabelCheckoutRequest.WlcFlowType.Marine);
            m_navigationService.ShowModal(m_wlcWizardFactory(request), true, ModalType.WLC);
        }
    }
}

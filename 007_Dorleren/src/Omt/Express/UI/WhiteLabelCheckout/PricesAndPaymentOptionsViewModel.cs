/*
 * Runs the country-choice dialog. The constructor starts loading the white-label checkout
 * countries into Countries. Each change of SelectedCountry re-evaluates Continue, starts a fresh
 * price load for the new country and exposes that load as PriceTask. LoadPricesAsync clears
 * Prices, fetches each part number's price in turn and publishes the list only if its country is
 * still selected, so a slow load for an earlier choice can't replace newer prices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using NLog;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Modal that asks for the country to shop in. Choosing a country shows the prices of the
    /// given part numbers there; Continue closes with that country as the result, Cancel with null.
    /// </summary>
    public class PricesAndPaymentOptionsViewModel : DialogViewModelBase<ICountry>
    {
        /// <summary>
        /// Because of params, callers pass the part numbers directly, for example Factory("A",
        /// "B").
        /// </summary>
        public delegate PricesAndPaymentOptionsViewModel Factory(params string[] partNumbers);

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IShopService m_shopService;
        private readonly string[] m_partNumbers;
        private ICountry m_selectedCountry;
        /// <summary>
        /// Starts empty rather than null, so bindings see an empty list before any country is
        /// chosen.
        /// </summary>
        private IReadOnlyList<string> m_prices = new List<string>();

        public ObservableCollection<ICountry> Countries { get; } = new ObservableCollection<ICountry>();

        public ICountry SelectedCountry
        {
            get => m_selectedCountry;
            set
            {
                Set(() => SelectedCountry, ref m_selectedCountry, value);
                ContinueCommand.RaiseCanExecuteChanged();
                // Each change makes a new adapter. An earlier load keeps running, but the
                // selection check in LoadPricesAsync drops its result.
                PriceTask = new TaskAdapter(LoadPricesAsync(value));
                RaisePropertyChanged(() => PriceTask);
            }
        }

        /// <summary>
        /// The formatted price of each part number in the selected country.
        /// </summary>
        public IReadOnlyList<string> Prices
        {
            get => m_prices;
            private set => Set(() => Prices, ref m_prices, value);
        }

        public TaskAdapter LoadTask { get; }

        public TaskAdapter PriceTask { get; private set; }

        public RelayCommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }

        public PricesAndPaymentOptionsViewModel(IShopService shopService, string[] partNumbers)
        {
            m_shopService = shopService ?? throw new ArgumentNullException(nameof(shopService));
            // A null array becomes an empty one, so no prices are asked for.
            m_partNumbers = partNumbers ?? new string[0];

            // Continue is enabled only while a country is selected; the SelectedCountry setter
            // raises CanExecuteChanged.
            ContinueCommand = new RelayCommand(OnContinue, () => SelectedCountry != null);
            CancelCommand = new RelayCommand(CancelDialog);
            LoadTask = new TaskAdapter(LoadCountriesAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        private async Task LoadCountriesAsync()
        {
            foreach (var country in await m_shopService.GetWhiteLabelCheckoutCountriesAsync())
            {
                // Each service entry is copied, by locale and name only, into a new checkout
                // country wrapped in Country.
                Countries.Add(new Country(new WhiteLabelCheckoutCountry { Locale = country.Locale, Name = country.Name }));
            }
        }

        private async Task LoadPricesAsync(ICountry country)
        {
            // Cleared first so the previous country's prices don't stay up during the load; with a
            // null country the list stays empty.
            Prices = new List<string>();
            if (country == null)
            {
                return;
            }

            var prices = new List<string>();
            foreach (var partNumber in m_partNumbers)
            {
                try
                {
                    var line = await m_shopService.GetProductPriceAsync(new ProductPriceRequest(country.Locale, new Product(partNumber, 1), null));
                    // The sale price is preferred over the list price. If the line or both prices
                    // are null, null is added here and filtered out below.
                    prices.Add(line?.SalePrice?.FormattedPrice ?? line?.ListPrice?.FormattedPrice);
                }
                catch (Exception e)
                {
                    // A part with no price in this country is left out of the list.
                    Logger.Warn(e, $"No price for {partNumber} in {country.Locale}");
                }
            }

            // The list is replaced only if the country is still the selected one.
            if (ReferenceEquals(country, SelectedCountry))
            {
                // With nulls and failed parts removed, Prices can be shorter than the part
                // numbers. For example, with parts A, B and C where B fails and C has no price,
                // the list holds one entry.
                Prices = prices.Where(x => x != null).ToList();
            }
        }

        private void OnContinue()
        {
            Result = SelectedCountry;
            CloseDialog();
        }
    }
}

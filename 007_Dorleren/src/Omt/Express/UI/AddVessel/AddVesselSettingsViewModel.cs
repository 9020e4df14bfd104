/*
 * Collects a vessel name and a checkout country, then builds a new account from them when Done is
 * pressed. The country list loads in the background from the constructor. Once it has loaded, the
 * country that matches the account's locale, or the culture's locale, is preselected. Done stays
 * disabled until the name has non-whitespace text and a country is chosen, so OnDone can rely on
 * both.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight.Command;
using Networking;
using Networking.Omt;
using Country = Networking.Omt.Dto.ShopService.Country;

namespace Dorleren.Omt.Express.UI.AddVessel
{
    /// <summary>
    /// The add vessel wizard's settings step: the vessel's name and the country its charts are
    /// bought in. Done completes the step with the account for the signed-in customer.
    /// </summary>
    public class AddVesselSettingsViewModel : Completable
    {
        private readonly CustomerGuid m_customerGuid;
        private readonly IAccount m_account;
        private readonly IShopService m_shopService;
        private string m_vesselName;
        private Country m_selectedCountry;
        /// <summary>
        /// Starts empty so that the list is never null before loading finishes.
        /// </summary>
        private IReadOnlyList<Country> m_countries = new List<Country>();

        public AddVesselSettingsViewModel(CustomerGuid customerGuid, IAccount account, IShopService shopService)
        {
            m_customerGuid = customerGuid ?? throw new ArgumentNullException(nameof(customerGuid));
            // May be null; in that case there is no stored vessel name and no device list to carry
            // over.
            m_account = account;
            m_shopService = shopService ?? throw new ArgumentNullException(nameof(shopService));
            m_vesselName = account?.VesselName;

            DoneCommand = new RelayCommand(OnDone, () => !string.IsNullOrWhiteSpace(VesselName) && SelectedCountry != null);
            LoadCountriesTask = new TaskAdapter(LoadCountriesAsync());
        }

        public IAccount Account { get; private set; }

        public string VesselName
        {
            get => m_vesselName;
            set
            {
                Set(() => VesselName, ref m_vesselName, value);
                // Both setters re-evaluate Done, because whether it can run depends on the name
                // and the country together.
                DoneCommand.RaiseCanExecuteChanged();
            }
        }

        public IReadOnlyList<Country> Countries
        {
            get => m_countries;
            private set => Set(() => Countries, ref m_countries, value);
        }

        public Country SelectedCountry
        {
            get => m_selectedCountry;
            set
            {
                Set(() => SelectedCountry, ref m_selectedCountry, value);
                DoneCommand.RaiseCanExecuteChanged();
            }
        }

        public TaskAdapter LoadCountriesTask { get; }

        public RelayCommand DoneCommand { get; }

        private async Task LoadCountriesAsync()
        {
            // The account's country is chosen first, else (none, or a new account's empty one) the one of the current culture.
            var locale = string.IsNullOrEmpty(m_account?.Country?.Locale) ? CultureInfo.CurrentCulture.Name : m_account.Country.Locale;
            Countries = await m_shopService.GetWhiteLabelCheckoutCountriesAsync();
            // Stored locales may use underscores, so an account locale of "fr_CA" is compared as
            // "fr-CA". When nothing matches, the selection is null and Done stays disabled.
            SelectedCountry = Countries.FirstOrDefault(x => x.Locale == locale.Replace('_', '-'));
        }

        private void OnDone()
        {
            // A new account is built on each press. The existing account's device list is kept, or
            // an empty list is used when there is no account, and the vessel name is trimmed.
            Account = new Account(
                m_customerGuid.Guid.ToString(),
                m_account?.Devices ?? new List<uint>(),
                VesselName.Trim(),
                new Service.WhiteLabelCheckout.Country(SelectedCountry.Locale, SelectedCountry.Name));
            OnCompleted();
        }
    }
}

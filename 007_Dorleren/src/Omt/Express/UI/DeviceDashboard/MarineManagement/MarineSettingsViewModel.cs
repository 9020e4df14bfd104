/*
 * Lets the user choose the account's country from the white-label checkout countries. The
 * constructor subscribes to AccountAddedMessage and starts LoadCountriesAsync, which fetches the
 * list, offers a retry modal on failure and preselects a country matching the account locale.
 * Assigning SelectedCountry starts LocaleChangedAsync, which saves a rebuilt Account with the new
 * country unless the locale is unchanged, and shows an error banner if the save fails. An
 * AccountAddedMessage for the same customer replaces the held account and resyncs the selection
 * without saving. Dispose removes the subscription and must be called when the view model is
 * discarded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// ViewModel responsible for handling interactions with the marine settings tab.
	/// </summary>
	public class MarineSettingsViewModel : ViewModelBase, IDisposable
	{
		private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
		private readonly IAccountService _accountService;
		private readonly INotificationManager _notificationManager;
		private readonly ISubService _subService;
		private readonly INavigationService _navService;
		private readonly IShopService _shopService;
		private IAccount _account;
		private IReadOnlyList<Country> _countries;
		private Country _selectedCountry;

		/// <summary>
		/// List of countries
		/// </summary>
		public IReadOnlyList<Country> Countries
		{
			get => _countries;
			private set => Set(() => Countries, ref _countries, value);
		}

		/// <summary>
		/// Gets the selected country.
		/// </summary>
		public Country SelectedCountry
		{
			// Matches by name against the loaded list, so the bound value is always an instance
			// from Countries, even when the stored field is a fresh Country built from the
			// account; it is null before the countries load.
			get => _countries?.FirstOrDefault(country => country.Name == _selectedCountry?.Name);
			set
			{
				Set(() => SelectedCountry, ref _selectedCountry, value);
				// The returned task is not awaited, so the setter returns before any save
				// finishes.
				LocaleChangedAsync();
			}
		}

		/// <summary>
		/// Task for loading the WLC countries.
		/// </summary>
		public TaskAdapter LoadCountriesTask { get; }

		/// <summary>Initializes a new instance of the <see cref="MarineSettingsViewModel"/> class.</summary>
		public MarineSettingsViewModel(
			IAccount account,
			IAccountService accountService,
			INotificationManager notificationManager,
			ISubService subService,
			INavigationService navService,
			IShopService shopService)
		{
			_account = account ?? throw new ArgumentNullException(nameof(account));
			// The account country is required because both the locale fallback and the change
			// check read its Locale.
			if (account.Country == null)
			{
				throw new ArgumentNullException(nameof(account.Country));
			}

			_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
			_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
			_subService = subService ?? throw new ArgumentNullException(nameof(subService));
			// Neither service is null-checked, though LoadCountriesAsync uses both straight away.
			_navService = navService;
			_shopService = shopService;

			_subService.Subscribe<AccountAddedMessage>(OnAccountAddedMessage);

			LoadCountriesTask = new TaskAdapter(LoadCountriesAsync());
		}

		/// <inheritdoc />
		public void Dispose()
		{
			_subService.Unsubscribe<AccountAddedMessage>(OnAccountAddedMessage);
		}

		/// <summary>
		/// Subscribe to listen for changes in the account data.
		/// </summary>
		/// <param name="message">The account changed message.</param>
		private void OnAccountAddedMessage(AccountAddedMessage message)
		{
			// Messages about other customers are ignored, so only this account's updates resync
			// the selection.
			if (_account.CustomerGuid != message.Account.CustomerGuid)
			{
				return;
			}

			_account = message.Account;

			// Writes the field instead of the property so LocaleChangedAsync is not started; the
			// account already holds this country, so saving again is unnecessary.
			_selectedCountry = new Country(_account.Country.Name, _account.Country.Locale);
			RaisePropertyChanged(() => SelectedCountry);
		}

		/// <summary>
		/// Changes the customer's locale.
		/// </summary>
		private async Task LocaleChangedAsync()
		{
			// For example, with the account locale "en-US", choosing a country whose locale is
			// "en-US" returns here, while one with "de-DE" goes on to save.
			if ( _selectedCountry == null || _account?.Country?.Locale == null || _account.Country.Locale == _selectedCountry.Locale)
			{
				// The country was initially loaded or locale was contained in the account
				return;
			}

			try
			{
				// Sends the the new locale as updated country for account.
				await _accountService.AddAccountAsync(new Account(_account.CustomerGuid, _account.Devices, _account.VesselName, new Service.WhiteLabelCheckout.Country(_selectedCountry.Locale, _selectedCountry.Name)));
			}
			catch (Exception e)
			{
				Logger.Warn(e, "Failed to change country preferences");
				var notification = NotificationBanner.CreateNotification(
					NotificationType.WorkStatus,
					NotificationDisplayType.Error,
					Resources.ErrorSavingChanges,
					"Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement");
				// The banner uses the marine management source key, the same key the devices tab
				// clears when it refreshes.
				_notificationManager.AddNotification(notification);
			}
		}

		private async Task LoadCountriesAsync()
		{
			// Falls back from the account locale to the current culture name, and the check below
			// also catches a blank account locale.
			var defaultLocale = _account?.Country?.Locale ?? CultureInfo.CurrentCulture.Name;
			if (string.IsNullOrWhiteSpace(defaultLocale))
			{
				defaultLocale = CultureInfo.CurrentCulture.Name;
			}

			try
			{
				var countries = await _shopService.GetWhiteLabelCheckoutCountriesAsync();
				// An empty list is thrown as a failure so that the catch block offers the retry
				// modal.
				if (!countries.Any())
				{
					throw new Exception("No WLC countries returned.");
				}

				Countries = countries;
				// Tries a name match first, then the last country whose Locale equals the default
				// with underscores made hyphens, so "en_GB" matches a locale "en-GB"; the result
				// may be null, and assigning through the property starts LocaleChangedAsync.
				SelectedCountry = countries.FirstOrDefault(x => x.Name == defaultLocale) ?? countries.LastOrDefault(x => x.Locale == defaultLocale?.Replace('_', '-'));
			}
			catch (Exception e)
			{
				var message = MessageViewModel.CreateMultiOptionMessage(
					Resources.ServerErrorTitle,
					Resources.ServerErrorBody,
					Resources.TryAgain,
					Resources.Cancel);
				// When ShowModal returns false, the error is logged and rethrown, faulting
				// LoadCountriesTask; otherwise the load is retried.
				if (!_navService.ShowModal(message, true, ModalType.Generic))
				{
					Logger.Warn(e, "Failed to retreive the WLC countries");
					throw;
				}

				// Each retry recomputes the default locale and nests one more awaited call, so
				// repeated retries deepen the call chain.
				await LoadCountriesAsync();
			}
		}
	}
}

/*
 * Represents one purchasable DLC region as a set of variations and tracks which variation is
 * selected. The constructor selects the first variation and subscribes to each variation's
 * selection-changed event. When a variation reports itself selected, SelectedVariation changes and
 * the price and purchase-state bindings refresh. Choosing the item passes through gates in order:
 * a trading-terms modal outside the US, then a warning if a subscription exists, then either
 * direct trial activation through the shop and DLC services or the checkout wizard modal. Dispose
 * removes the same event handlers.
 */
namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Adapters;
    using DeviceDashboard;
    using DeviceDashboard.DeviceManagement;
    using GalaSoft.MvvmLight;
    using Models;
    using Navigation;
    using NLog;
    using Omt.Device.DataTypes;
    using Properties;
    using Service.Dlc;
    using Service.Shared.Locale;
    using Service.Subscription;
    using Service.WhiteLabelCheckout;

    public class DlcRegionOptionViewModel : ObservableObject, IDisposable
    {
        private readonly IClientDevice m_clientDevice;
        /// <summary>
        /// Read only when the item is chosen; when true, it blocks both trial activation and the
        /// checkout wizard.
        /// </summary>
        private readonly bool m_hasCurrentSubscription;
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// Set to the first variation by the constructor and read by the price properties, by
        /// activation and by the wizard launch.
        /// </summary>
        private RegionVariation m_selectedVariation;
        private readonly IDlcService m_dlcService;
        private readonly ISubService m_subscriptionService;

        /// <summary>
        /// Its Value is read only in ActivateAsync, so the shop service is needed only when a trial
        /// is activated.
        /// </summary>
        private readonly Lazy<Networking.Omt.IShopService> _shopService;
        /// <summary>
        /// Builds the checkout wizard from a request; it is called once per LaunchWlcWizard.
        /// </summary>
        private readonly Func<WhiteLabelCheckoutRequest, WhiteLabelCheckoutWizardViewModel> _wlcWizardFactory;

        private readonly Logger m_logger = LogManager.GetCurrentClassLogger();

        public RegionVariation SelectedVariation
        {
            get
            {
                return this.m_selectedVariation;
            }

            set
            {
                // Set raises the SelectedVariation change only when the value differs. The three
                // following notifications are always raised, because those properties are computed
                // from the field and raise nothing themselves.
                this.Set(() => this.SelectedVariation, ref this.m_selectedVariation, value);
                this.RaisePropertyChanged(() => this.OriginalPrice);
                this.RaisePropertyChanged(() => this.Price);
                this.RaisePropertyChanged(() => this.AlreadyPurchased);
            }
        }

        public DlcType DlcType { get; }

        public string RegionId { get; }

        public IEnumerable<RegionVariation> RegionVariations { get; }

        public string OriginalPrice => this.m_selectedVariation?.OriginalPrice;

        public string Price => this.m_selectedVariation?.Price;

        /// <summary>
        /// The constructor requires at least one variation, so this is null only when the first
        /// variation's DisplayName is null.
        /// </summary>
        public string RegionName => this.RegionVariations.FirstOrDefault()?.DisplayName;

        /// <summary>
        /// True only for two or more variations; with a single variation, no choice is offered.
        /// Each read re-enumerates the sequence.
        /// </summary>
        public bool ShowOptions => this.RegionVariations.Count() > 1;

        public ICountry Country { get; }

        public IEnumerable<string> DiscountCodes { get; set; }

        /// <summary>
        /// False when no variation is selected.
        /// </summary>
        public bool AlreadyPurchased => this.m_selectedVariation?.AlreadyPurchased ?? false;

        public DlcRegionOptionViewModel(
            DlcType dlcType,
            string regionId,
            IEnumerable<RegionVariation> regionVariations,
            bool hasCurrentSubscription,
            ICountry country,
            IEnumerable<string> discountCodes,
            IClientDevice device,
            INavigationService navigationService,
            IDlcService dlcService,
            ISubService subscriptionService,
            Lazy<Networking.Omt.IShopService> shopService,
            Func<WhiteLabelCheckoutRequest, WhiteLabelCheckoutWizardViewModel> wlcWizardFactory)
        {
            // Whitespace-only ids such as " " are rejected as well, and they also raise
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(regionId))
            {
                throw new ArgumentNullException(nameof(regionId));
            }

            if (regionVariations == null)
            {
                throw new ArgumentNullException(nameof(regionVariations));
            }

            // An empty sequence is rejected because the next steps call First() and RegionName
            // reads the first item.
            if (!regionVariations.Any())
            {
                throw new ArgumentException("need at least one variation");
            }

            this.DlcType = dlcType;
            this.RegionId = regionId;
            // The field is assigned directly, so no change notification is raised. The first
            // variation becomes the default regardless of any variation's IsSelected flag.
            this.m_selectedVariation = regionVariations.First();
            this.RegionVariations = regionVariations;
            this.m_hasCurrentSubscription = hasCurrentSubscription;
            this.Country = country ?? throw new ArgumentNullException(nameof(country));
            this.DiscountCodes = discountCodes;
            this.m_clientDevice = device ?? throw new ArgumentNullException(nameof(device));
            this.m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            this.m_dlcService = dlcService ?? throw new ArgumentNullException(nameof(dlcService));
            // These three dependencies are not null-checked; they are used only later, in
            // ActivateAsync and LaunchWlcWizard.
            this.m_subscriptionService = subscriptionService;
            this._shopService = shopService;
            this._wlcWizardFactory = wlcWizardFactory;

            // These subscriptions keep this view model reachable from the variations until Dispose
            // removes them.
            foreach (var regionVariation in this.RegionVariations)
            {
                regionVariation.RegionOptionSelectionChanged += OnRegionOptionSelectionChanged;
            }
        }

        public void Dispose()
        {
            foreach (var regionVariation in this.RegionVariations)
            {
                regionVariation.RegionOptionSelectionChanged -= OnRegionOptionSelectionChanged;
            }
        }

        public async Task OnPurchasableItemChosenAsync()
        {
            // Non-US countries must accept the trading terms; a false result from the modal
            // cancels the whole choice.
            if (!this.Country.IsUnitedStatesLocale)
            {
                if (!this.m_navigationService.ShowModal<TradingTermsViewModel>(true, ModalType.Generic))
                {
                    return;
                }
            }

            // An existing subscription shows a warning and stops the flow before any activation or
            // checkout.
            if (this.m_hasCurrentSubscription)
            {
                MessageBox.Show(
                    Resources.DeviceSubscriptionExistsMessage,
                    Resources.DeviceSubscriptionAlreadyExistsHeading,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return;
            }

            // Trial variations skip checkout and are activated directly; all others go through the
            // wizard.
            if (this.SelectedVariation.IsTrial)
            {
                await this.ActivateAsync();
            }
            else
            {
                this.LaunchWlcWizard();
            }
        }

        public async Task ActivateAsync()
        {
            try
            {
                // The purchase is associated with the unit first. If this throws, the catch shows
                // the unable-to-install modal and nothing after it runs.
                await this._shopService.Value.AssociatePurchaseToUnitAsync(this.m_clientDevice.UnitId, this.m_selectedVariation.PartNumber);

                // Requests download details only for the selected part number, for the current
                // device.
                var request = new ProductDownloadDetailsRequest
                {
                    Locale = LocaleHelper.GetDorlerenLocale(false),
                    Device = (IDevice)this.m_clientDevice.Device,
                    PartNumbers = new[] { this.m_selectedVariation.PartNumber }
                };

                var response = await this.m_dlcService.GetProductDownloadDetailsAsync(request);
                // A null response means the part number was not returned. The association above
                // has already been made, the error modal is shown and the user stays on this
                // screen.
                if (response == null)
                {
                    this.m_logger.Error($"Safety cam {this.m_selectedVariation.PartNumber} was not returned from the server");
                    var message = MessageViewModel.CreateSingleOptionMessage(
                        Resources.UnableToInstall,
                        Resources.UnableToInstallMessage,
                        Resources.OkButton);
                    this.m_navigationService.ShowModal(message, true, ModalType.Generic);
                }
                else
                {
                    // Both part number fields carry the same selected part number, and the config
                    // targets the purchased-DLC tab.
                    var config = new ManageDeviceConfig
                    {
                        NewPartNumber = this.m_selectedVariation.PartNumber,
                        PartNumber = this.m_selectedVariation.PartNumber,
                        TabToShow = ManageTabs.PurchasedDlc,
                    };

                    // Returns to the dashboard, then publishes the unit id together with the
                    // config.
                    this.m_navigationService.GoBackToDashboard();
                    this.m_subscriptionService.Publish(new PurchaseAssociatedToUnitMessage(this.m_clientDevice.UnitId, config));
                }
            }
            catch (Exception e)
            {
                // Any exception from association, from the details request or from the device cast
                // ends here, with the same modal as a null response.
                this.m_logger.Error(e, "Failed to activate safety cam");
                var message = MessageViewModel.CreateSingleOptionMessage(
                    Resources.UnableToInstall,
                    Resources.UnableToInstallMessage,
                    Resources.OkButton);
                this.m_navigationService.ShowModal(message, true, ModalType.Generic);
            }
        }

        private void LaunchWlcWizard()
        {
            // Bundles the device, the selected variation, the discount codes and the country for
            // the DLC checkout flow.
            var request = new WhiteLabelCheckoutRequest(
                this.m_clientDevice,
                this.m_selectedVariation,
                this.DiscountCodes,
                this.Country,
                WhiteLabelCheckoutRequest.WlcFlowType.Dlc);

            var wlcWizard = this._wlcWizardFactory.Invoke(request);
            this.m_navigationService.ShowModal(wlcWizard, true, ModalType.WLC);
        }

        /// <summary>
        /// Runs for both selection and deselection. Only the variation that becomes selected
        /// updates SelectedVariation, so deselecting the old variation never clears the selection.
        /// The sender must be a RegionVariation, or the cast throws.
        /// </summary>
        private void OnRegionOptionSelectionChanged(object sender, EventArgs eventArgs)
        {
            var regionVariation = (RegionVariation)sender;
            if (regionVariation.IsSelected)
            {
                this.SelectedVariation = regionVariation;
            }
        }
    }
}

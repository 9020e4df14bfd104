/*
 * Supplies the traffic pod for the shop category page and opens the traffic purchase options when
 * the pod is selected. The select command is an AsyncCommand around OpenCategoryAsync. That method
 * awaits the device's communication readiness through the device service. When the device is not
 * ready, it shows the NotConnectedViewModel modal and goes on only if the modal returns true.
 * Going on navigates to a DlcPurchaseOptionsViewModel that the injected factory builds for the
 * stored country and DlcType.Traffic. The structure matches SafetyCameraCategoryViewModel, with
 * only the icons, title and DLC type changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.WhiteLabelCheckout;
using ICountry = Dorleren.Omt.Express.UI.WhiteLabelCheckout.ICountry;

namespace Dorleren.Omt.Express.UI.Store.Categories
{
    /// <summary>View model for traffic category pod in the shop.</summary>
    /// <remarks>This class is not thread-safe.</remarks>
    public class TrafficCategoryViewModel : IShopCategoryPod
    {
        private const string ImageSource = "/Resources/Graphics/Express_Product_Page_Icon_Traffic_Normal.png";

        private const string ImageHighlightSource = "/Resources/Graphics/Express_Product_Page_Icon_Traffic_Highlight.png";

        /// <summary>
        /// Shows the not-connected modal and performs the final navigation to the purchase options.
        /// </summary>
        private readonly INavigationService m_navigationService;
        private readonly IDeviceService m_deviceService;
        /// <summary>
        /// Autofac factory keyed by country and DLC type. The Owned result goes directly to
        /// Navigate, which receives the instance with its lifetime scope.
        /// </summary>
        private readonly Func<ICountry, DlcType, Owned<DlcPurchaseOptionsViewModel>> m_dlcPurchaseOptionsVmFactory;
        private readonly IClientDevice m_device;
        /// <summary>
        /// Captured once at construction and passed to every purchase-options page this pod opens.
        /// </summary>
        private readonly ICountry m_country;

        /// <inheritdoc />
        public string IconSource => ImageSource;

        /// <inheritdoc />
        public string IconHighlightSource => ImageHighlightSource;

        /// <inheritdoc />
        public string Title => Resources.TrafficTitle;

        /// <inheritdoc />
        public ICommand SelectCategoryCommand { get; }

        /// <summary>Initializes a new instance of the <see cref="TrafficCategoryViewModel" /> class.</summary>
        /// <param name="navigationService">The navigation service</param>
        /// <param name="deviceService">The device service</param>
        /// <param name="dlcPurchaseOptionsVmFactory">
        ///     The factory for generating an instance
        ///     of the <see cref="DlcPurchaseOptionsViewModel" />
        /// </param>
        public TrafficCategoryViewModel(
            INavigationService navigationService,
            IDeviceService deviceService,
            Func<ICountry, DlcType, Owned<DlcPurchaseOptionsViewModel>> dlcPurchaseOptionsVmFactory,
            IClientDevice device,
            ICountry country)
        {
            // Each throw expression either stores the argument or throws ArgumentNullException
            // naming it. OpenCategoryAsync therefore never sees a null dependency.
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_dlcPurchaseOptionsVmFactory = dlcPurchaseOptionsVmFactory ?? throw new ArgumentNullException(nameof(dlcPurchaseOptionsVmFactory));
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_country = country ?? throw new ArgumentNullException(nameof(country));

            // Wrapped in AsyncCommand so the awaited readiness check happens when the command
            // executes rather than at construction.
            SelectCategoryCommand = new AsyncCommand(OpenCategoryAsync);
        }

        private async Task OpenCategoryAsync(CancellationToken token)
        {
            // Because && short-circuits, a ready device skips the modal. A device that is not
            // ready shows it, and only a false result from ShowModal returns early.
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService)
                && !m_navigationService.ShowModal<NotConnectedViewModel>())
            {
                return;
            }

            // DlcType.Traffic together with the captured country makes the factory build the
            // purchase options page for traffic content in this market.
            m_navigationService.Navigate(m_dlcPurchaseOptionsVmFactory(m_country, DlcType.Traffic));
        }
    }
}

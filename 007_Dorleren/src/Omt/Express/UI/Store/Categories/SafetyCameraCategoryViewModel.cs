/*
 * Supplies the safety-camera pod for the shop category page and opens the safety-camera purchase
 * options when the pod is selected. The select command is an AsyncCommand around
 * OpenCategoryAsync. That method first asks the device whether communication is ready. If it is
 * not, the method shows the NotConnectedViewModel modal and continues only when the modal returns
 * true. Continuing navigates to a DlcPurchaseOptionsViewModel that the injected factory builds for
 * the stored country and DlcType.SafetyCamera. Apart from the icons, title and DLC type, the class
 * matches TrafficCategoryViewModel line for line.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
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
    /// <summary>View model for safety camera category pod in the shop.</summary>
    /// <remarks>This class is not thread-safe.</remarks>
    public class SafetyCameraCategoryViewModel : IShopCategoryPod
    {
        private const string ImageSource = "/Resources/Graphics/Express_Product_Page_Icon_Safety_Camera_Normal.png";

        private const string ImageHighlightSource = "/Resources/Graphics/Express_Product_Page_Icon_Safety_Camera_Highlight.png";

        private readonly INavigationService m_navigationService;
        private readonly IDeviceService m_deviceService;
        /// <summary>
        /// Autofac factory that takes a country and a DLC type. Its Owned wrapper is passed
        /// directly to Navigate, so the navigation service receives the owned instance together
        /// with its lifetime.
        /// </summary>
        private readonly Func<ICountry, DlcType, Owned<DlcPurchaseOptionsViewModel>> m_dlcPurchaseOptionsVmFactory;
        private readonly IClientDevice m_device;
        /// <summary>
        /// The country chosen when the pod is built. It is reused for every navigation, so later
        /// changes to the user's country are not seen by this instance.
        /// </summary>
        private readonly ICountry m_country;

        /// <inheritdoc />
        public string IconSource => ImageSource;

        /// <inheritdoc />
        public string IconHighlightSource => ImageHighlightSource;

        /// <inheritdoc />
        public string Title => Resources.SafetyCameras;

        /// <inheritdoc />
        public ICommand SelectCategoryCommand { get; }

        /// <summary>Initializes a new instance of the <see cref="SafetyCameraCategoryViewModel" /> class.</summary>
        /// <param name="navigationService">The navigation service</param>
        /// <param name="deviceService">The device service</param>
        /// <param name="dlcPurchaseOptionsVmFactory">
        ///     The factory for generating an instance
        ///     of the <see cref="DlcPurchaseOptionsViewModel" />
        /// </param>
        public SafetyCameraCategoryViewModel(
            INavigationService navigationService,
            IDeviceService deviceService,
            Func<ICountry, DlcType, Owned<DlcPurchaseOptionsViewModel>> dlcPurchaseOptionsVmFactory,
            IClientDevice device,
            ICountry country)
        {
            // The throw expressions assign each field or throw ArgumentNullException for that
            // parameter. All five dependencies are therefore non-null once the constructor
            // returns.
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_dlcPurchaseOptionsVmFactory = dlcPurchaseOptionsVmFactory ?? throw new ArgumentNullException(nameof(dlcPurchaseOptionsVmFactory));
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_country = country ?? throw new ArgumentNullException(nameof(country));

            // AsyncCommand wraps the Task-returning method, so the awaited readiness check runs
            // each time the command executes.
            SelectCategoryCommand = new AsyncCommand(OpenCategoryAsync);
        }

        private async Task OpenCategoryAsync(CancellationToken token)
        {
            // The && short-circuits. If the device is ready, the modal is never shown. If it is
            // not ready, a true result from ShowModal still lets navigation go ahead, and a false
            // result ends the method.
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService) 
                && !m_navigationService.ShowModal<NotConnectedViewModel>())
            {
                return;
            }

            // The factory receives the country captured at construction and DlcType.SafetyCamera,
            // so the purchase options page is built for this market and category.
            m_navigationService.Navigate(m_dlcPurchaseOptionsVmFactory(m_country, DlcType.SafetyCamera));
        }
    }
}

/*
 * Supplies the garage pod for the shop category page: two icon paths, a localized title and a
 * select command. Selecting the pod never navigates. The command built in the constructor calls
 * OnSelected, which shows a generic modal with one OK button telling the user the feature is not
 * available. The device and device service are stored, but only the navigation service is used
 * when the pod is selected.
 */
using System;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Express.UI.Store.Categories
{
    /// <summary>The View Model for garage category in the shop.</summary>
    /// <remarks>This class is not thread-safe.</remarks>
    public class GarageCategoryViewModel : IShopCategoryPod
    {
        /// <summary>
        /// Returned by IconSource for the pod's normal state. IconHighlightSource returns the
        /// companion constant below.
        /// </summary>
        private const string ImageSource = "/Resources/Graphics/Express_Product_Page_Icon_Car_Normal.png";

        private const string ImageHighlightSource = "/Resources/Graphics/Express_Product_Page_Icon_Car_Highlight.png";

        private readonly IClientDevice m_device;

        private readonly IDeviceService m_deviceService;

        private readonly INavigationService m_navigationService;

        private readonly RelayCommand m_selectCategoryCommand;

        /// <inheritdoc />
        public string IconSource => ImageSource;

        /// <inheritdoc />
        public string IconHighlightSource => ImageHighlightSource;

        /// <inheritdoc />
        public string Title => Resources.GarageTitle;

        /// <inheritdoc />
        public System.Windows.Input.ICommand SelectCategoryCommand => m_selectCategoryCommand;

        /// <summary>Initializes a new instance of the <see cref="GarageCategoryViewModel" /> class.</summary>
        /// <param name="device">The device</param>
        /// <param name="deviceService">The device service</param>
        /// <param name="navigationService">The navigation Service</param>
        public GarageCategoryViewModel(IClientDevice device, IDeviceService deviceService, INavigationService navigationService)
        {
            // Each dependency is checked in the constructor, so a null argument throws
            // ArgumentNullException naming that parameter at construction rather than later when
            // the pod is clicked.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }

            m_device = device;
            m_deviceService = deviceService;
            m_navigationService = navigationService;
            // The command is created once and exposed through SelectCategoryCommand. No CanExecute
            // predicate is passed to the MvvmLight RelayCommand, so the pod can always be
            // executed.
            m_selectCategoryCommand = new RelayCommand(OnSelected);
        }

        private void OnSelected()
        {
            // Title, body text and the single button label all come from localized resources, so
            // the message follows the UI language.
            var message = MessageViewModel.CreateSingleOptionMessage(
                Resources.FeatureNotAvailable, Resources.VehiclesAndVoicesNotAvailable, Resources.OkButton);

            // The return value of ShowModal is not used, so this method does nothing further after
            // the modal call.
            m_navigationService.ShowModal(
                message,
                true,
                ModalType.Generic);
        }
    }
}

/*
 * Provides an always-enabled secondary dashboard pod whose click opens MarineToolsViewModel
 * through the navigation service.
 */
using System;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class MarineToolsPodViewModel : ViewModelBase, ISecondaryPod
    {
        public string HighlightPath => @"pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Tools_Highlight.png";
        public string IconPath => @"pack://application:,,,/Resources/Graphics/Express_Pod_Icon_Tools_Normal.png";
        public string Title => Resources.ManageDeviceTitle;
        public string Body => Resources.MarineManageDeviceDescription;
        public bool IsEnabled => true;
        public ICommand ClickCommand { get; }

        private readonly INavigationService m_navigationService;

        public MarineToolsPodViewModel(INavigationService navigationService)
        {
            // The click command closes over the navigation service, so a null value is rejected
            // here rather than failing on the first click.
            if (navigationService == null)
            {
                throw new ArgumentNullException(nameof(navigationService));
            }
            m_navigationService = navigationService;
            // Navigation is by view model type, so the service supplies the MarineToolsViewModel
            // instance on each click.
            ClickCommand = new RelayCommand(() =>
            {
                m_navigationService.Navigate<MarineToolsViewModel>();
            });
        }
    }
}

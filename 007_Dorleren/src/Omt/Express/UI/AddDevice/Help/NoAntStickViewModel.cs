/*
 * Backs the page offered when no ANT stick is present. Its commands open a shop page for the
 * stick, or Connect web pages for mobile or Wi-Fi setup, through ILinkProcess. Back returns to the
 * add-device help page. IsIndexScale records whether the help item passed in is the index scale.
 */
using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Service.Shared;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public class NoAntStickViewModel
    {
        private const string AntStickShopUrl = "https://store.example/p/10997";
        private const string ConnectMobileRelativeUrl = "start";
        private const string ConnectWifiRelativeUrl = "IndexScale";
        
        private readonly INavigationService m_navigationService;
        private readonly ILinkProcess m_linkProcess;
        public ICommand OpenShopCommand { get; }
        public ICommand OpenConnectMobileCommand { get; }
        public ICommand OpenConnectWifiCommand { get; }
        public ICommand BackCommand { get; }
        public bool IsIndexScale { get; }

        public NoAntStickViewModel(INavigationService navigationService, ILinkProcess linkProcess, AddDeviceHelpItem helpItem)
        {
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));

            // The help item is used only for this flag and is not stored.
            IsIndexScale = helpItem == AddDeviceHelpItem.IndexScale;
            OpenShopCommand = new RelayCommand(OpenShop);
            OpenConnectMobileCommand = new RelayCommand(OpenConnectMobile);
            OpenConnectWifiCommand = new RelayCommand(OpenConnectWifi);
            BackCommand = new RelayCommand(OnBack);
        }

        private void OpenShop()
        {
            var shopUri = new Uri(AntStickShopUrl);
            // AbsoluteUri passes the parsed and escaped form of the constant to the link launcher.
            m_linkProcess.TryStart(shopUri.AbsoluteUri, null);
        }

        private void OpenConnectMobile()
        {
            var uri = new Uri(new Uri(Overrides.ConnectBaseUrl), ConnectMobileRelativeUrl);
            m_linkProcess.TryStart(uri.AbsoluteUri, null);
        }

        private void OpenConnectWifi()
        {
            // This resolves against the same base as the mobile link, with IndexScale as the
            // relative part.
            var uri = new Uri(new Uri(Overrides.ConnectBaseUrl), ConnectWifiRelativeUrl);
            m_linkProcess.TryStart(uri.AbsoluteUri, null);
        }

        private void OnBack()
        {
            // This returns past the ANT help page straight to the add-device help page.
            m_navigationService.GoBackToType(typeof(AddDeviceHelpViewModel));
        }
    }
}

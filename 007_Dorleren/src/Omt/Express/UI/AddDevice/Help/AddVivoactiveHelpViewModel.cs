/*
 * View model for this device's help page with two bound commands. Back clears the shared
 * add-device session and returns one page; search again keeps the session and unwinds navigation
 * to the device detection page.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public class AddVivoactiveHelpViewModel : ViewModelBase
    {
        private readonly INavigationService m_navigationService;
        private readonly AddDeviceSession m_addDeviceSession;
        private readonly ICommand m_goBack;
        private readonly ICommand m_searchAgain;

        public ICommand OnBackCommand
        {
            get { return m_goBack; }
        }

        public ICommand OnSearchAgainCommand
        {
            get { return m_searchAgain; }
        }

        public AddVivoactiveHelpViewModel(INavigationService navigationService, AddDeviceSession session)
        {
            if (navigationService == null)
                throw new ArgumentNullException("navigationService");

            if (session == null)
                throw new ArgumentNullException("session");

            m_navigationService = navigationService;
            m_addDeviceSession = session;

            m_goBack = new RelayCommand(OnBack);
            m_searchAgain = new RelayCommand(OnSearchAgain);
        }

        private void OnBack()
        {
            // Reset comes first so the page returned to sees HelpDeviceType as None.
            m_addDeviceSession.ResetSession();
            m_navigationService.GoBack();
        }

        private void OnSearchAgain()
        {
            // Unwinds back to the detection page without clearing the session.
            m_navigationService.GoBackToType(typeof(DeviceDetectionViewModel));
        }
    }
}

/*
 * View model for this device's help page with back and search again commands. Unlike the sibling
 * help pages, back unwinds to the main add-device help page rather than one step, after clearing
 * the shared session; search again keeps the session and returns to device detection.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public class AddVivofitHelpViewModel : ViewModelBase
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

        public AddVivofitHelpViewModel(INavigationService navigationService, AddDeviceSession session)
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
            m_addDeviceSession.ResetSession();
            // Returns to the add-device help page, skipping any pages between.
            m_navigationService.GoBackToType(typeof(AddDeviceHelpViewModel));
        }

        private void OnSearchAgain()
        {
            // Session is kept here, unlike in OnBack.
            m_navigationService.GoBackToType(typeof(DeviceDetectionViewModel));
        }
    }
}

/*
 * View model for the automotive OEM help page. It exposes three bound commands: back, which clears
 * the shared add-device session and steps back one page; search again, which returns to device
 * detection; and get instructions, which opens a fixed landing page through the link process.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public class AddAutoOemHelpViewModel : ViewModelBase
    {
        private readonly INavigationService m_navigationService;
        private readonly ILinkProcess m_linkProcess;
        private readonly AddDeviceSession m_addDeviceSession;
        /// <summary>
        /// Commands are created once in the constructor and only read through the properties.
        /// </summary>
        private readonly ICommand m_getInstructions;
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

        public ICommand GetInstructionsCommand
        {
            get { return m_getInstructions; }
        }

        public AddAutoOemHelpViewModel(INavigationService navigationService, ILinkProcess linkProcess, AddDeviceSession session)
        {
            if (navigationService == null)
                throw new ArgumentNullException("navigationService");

            if (linkProcess == null)
                throw new ArgumentNullException("linkProcess");

            if (session == null)
                throw new ArgumentNullException("session");

            m_navigationService = navigationService;
            m_linkProcess = linkProcess;
            m_addDeviceSession = session;

            m_goBack = new RelayCommand(OnBack);
            m_searchAgain = new RelayCommand(OnSearchAgain);
            m_getInstructions = new RelayCommand(OnGetInstructions);
        }

        private void OnBack()
        {
            // The session is reset before navigating, so the previous page sees HelpDeviceType as
            // None.
            m_addDeviceSession.ResetSession();
            m_navigationService.GoBack();
        }

        private void OnSearchAgain()
        {
            // Unlike back, this keeps the session's help device type while unwinding to the
            // detection page.
            m_navigationService.GoBackToType(typeof(DeviceDetectionViewModel));
        }

        private void OnGetInstructions()
        {
            // TryStart's result is ignored, so a failed launch leaves the page unchanged.
            m_linkProcess.TryStart("https://auto-oem.example/landing/");
        }
    }
}

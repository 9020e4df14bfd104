using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    /// <summary>
    /// Add device help for Automotive PND
    /// </summary>
    class AddAutomotivePndHelpViewModel : ViewModelBase
    {
        private readonly INavigationService m_navigationService;
        private readonly ILinkProcess m_linkProcess;
        /// <summary>
        /// The session is held only so that going back can reset it; searching again leaves it as
        /// it is.
        /// </summary>
        private readonly AddDeviceSession m_addSession;

        private readonly RelayCommand m_backCommand;
        private readonly RelayCommand m_searchAgainCommand;
        private readonly RelayCommand m_viewAdditionalHelpCommand;

        /// <summary>
        /// Gets the back command.
        /// </summary>
        /// <value>
        /// The back command.
        /// </value>
        public ICommand BackCommand
        {
            get { return m_backCommand; }
        }

        /// <summary>
        /// Gets the search again command.
        /// </summary>
        /// <value>
        /// The search again command.
        /// </value>
        public ICommand SearchAgainCommand
        {
            get { return m_searchAgainCommand; }
        }

        /// <summary>
        /// Gets the view additional help command.
        /// </summary>
        /// <value>
        /// The view additional help command.
        /// </value>
        public ICommand ViewAdditionalHelpCommand
        {
            get { return m_viewAdditionalHelpCommand; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddAutomotivePndHelpViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="linkProcess">The link process.</param>
        /// <param name="addSession">The add session.</param>
        /// <exception cref="System.ArgumentNullException">
        /// navigationService
        /// or
        /// addSession
        /// or
        /// linkProcess
        /// </exception>
        public AddAutomotivePndHelpViewModel(INavigationService navigationService, ILinkProcess linkProcess, AddDeviceSession addSession)
        {
            // All three dependencies are checked up front because every command handler uses one
            // of them and none of the handlers checks for null.
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            if (addSession == null)
            {
                throw new ArgumentNullException("addSession");
            }

            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            m_addSession = addSession;
            m_navigationService = navigationService;
            m_linkProcess = linkProcess;

            m_backCommand = new RelayCommand(OnBack);
            m_searchAgainCommand = new RelayCommand(OnSearchAgain);
            m_viewAdditionalHelpCommand = new RelayCommand(OnViewAdditionalHelp);
        }

        /// <summary>
        /// Called when [back].
        /// </summary>
        private void OnBack()
        {
            // The session is reset before navigating, so the help list page it returns to starts
            // from a clean add-device state.
            m_addSession.ResetSession();
            m_navigationService.GoBackToType(typeof(AddDeviceHelpViewModel));
        }

        /// <summary>
        /// Called when the search again command is clicked.
        /// </summary>
        private void OnSearchAgain()
        {
            // Search again keeps the session and returns to the detection page, so detection
            // reruns with the current session state.
            m_navigationService.GoBackToType(typeof (DeviceDetectionViewModel));
        }

        /// <summary>
        /// Called when the view additional help command is clicked.
        /// </summary>
        private void OnViewAdditionalHelp()
        {
            // TryStart is used so that failing to open the browser does not throw from the command
            // handler.
            m_linkProcess.TryStart("https://support.vendor.example/faqSearch/en-US/faq/content/l0p9W9vsc37NJ3vH2b5pF6");
        }
    }
}

using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    /// <summary>
    /// Add index scale help
    /// </summary>
    public class AddIndexScaleHelpViewModel
    {
        private readonly INavigationService m_navigationService;
        private readonly AddDeviceSession m_addSession;

        private readonly RelayCommand m_backCommand;
        private readonly RelayCommand m_searchAgainCommand;

        public string IndexScaleModel
        {
            // The text is fixed and does not depend on the detected device or the session.
            get { return "Index Scale"; }
        }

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
        /// Initializes a new instance of the <see cref="AddIndexScaleHelpViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="addSession">The add session.</param>
        /// <exception cref="System.ArgumentNullException">
        /// navigationService
        /// or
        /// addSession
        /// </exception>
        public AddIndexScaleHelpViewModel(INavigationService navigationService, AddDeviceSession addSession)
        {
            // Both dependencies are checked here because the command handlers dereference them
            // without any check of their own.
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }
            if (addSession == null)
            {
                throw new ArgumentNullException("addSession");
            }

            m_addSession = addSession;
            m_navigationService = navigationService;

            m_backCommand = new RelayCommand(OnBack);
            m_searchAgainCommand = new RelayCommand(OnSearchAgain);
        }

        /// <summary>
        /// Called when [back].
        /// </summary>
        private void OnBack()
        {
            // The session has to be reset before going back to the help list; if it were not, the
            // state from this device attempt would still be there when the user picked another
            // device type.
            m_addSession.ResetSession();
            m_navigationService.GoBackToType(typeof(AddDeviceHelpViewModel));
        }

        /// <summary>
        /// Called when the search again command is clicked.
        /// </summary>
        private void OnSearchAgain()
        {
            // The session is not reset, because searching again is meant to retry detection with
            // the same session.
            m_navigationService.GoBackToType(typeof (DeviceDetectionViewModel));
        }
    }
}

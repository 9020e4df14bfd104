using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    /// <summary>
    /// Add vivomove help.
    /// </summary>
    public class AddVivomoveHelpViewModel : ViewModelBase
    {
        private readonly INavigationService m_navigationService;
        private readonly AddDeviceSession m_addDeviceSession;

        /// <summary>
        /// Gets the back command.
        /// </summary>
        public ICommand OnBackCommand { get; }

        /// <summary>
        /// Gets the search again command.
        /// </summary>
        public ICommand OnSearchAgainCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddVivomoveHelpViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="session">The session.</param>
        /// <exception cref="System.ArgumentNullException">
        /// navigationService
        /// or
        /// session
        /// </exception>
        public AddVivomoveHelpViewModel(INavigationService navigationService, AddDeviceSession session)
        {
            // Both dependencies are checked here because neither command handler does its own null
            // check.
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            m_navigationService = navigationService;
            m_addDeviceSession = session;

            OnBackCommand = new RelayCommand(OnBack);
            OnSearchAgainCommand = new RelayCommand(OnSearchAgain);
        }

        /// <summary>
        /// Called when go back is pressed.
        /// </summary>
        private void OnBack()
        {
            // The session is reset before navigation so that the help list is reached with no
            // leftover device state.
            m_addDeviceSession.ResetSession();
            m_navigationService.GoBackToType(typeof(AddDeviceHelpViewModel));
        }

        /// <summary>
        /// Called when search again is pressed.
        /// </summary>
        private void OnSearchAgain()
        {
            // The session is left alone, so detection retries with whatever the session already
            // holds.
            m_navigationService.GoBackToType(typeof (DeviceDetectionViewModel));
        }
    }
}

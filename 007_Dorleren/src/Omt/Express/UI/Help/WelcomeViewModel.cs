using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Help
{
    /// <summary>
    /// Viewmodel for the first time experience screen shown to the user the very first time OMT is launched
    /// </summary>
    public class WelcomeViewModel
    {
        /// <summary>
        /// The command is created once in the constructor and never replaced, so a binding made to
        /// GetStartedClickCommand stays valid for the life of the view model.
        /// </summary>
        private readonly ICommand m_getStartedClickCommand;      // This command is called when the user clicks the get started button
        private readonly INavigationService m_navService;

        /// <summary>
        /// Gets the get started click command.
        /// </summary>
        /// <value>
        /// The get started click command.
        /// </value>
        public ICommand GetStartedClickCommand
        {
            get
            {
                return m_getStartedClickCommand;
            }
        }

        /// <summary>
        /// Creates a new instance of the ViewModel for the first time experience.
        /// </summary>
        /// <param name="navService">The navigation service used to move to and from this page.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="navService"/> is null.</exception>
        public WelcomeViewModel(INavigationService navService)
        {
            // A null service is rejected here so that GetStarted never fails later with a null
            // reference when the button is clicked.
            if(navService == null)
            {
                throw new ArgumentNullException(nameof(navService));
            }

            m_navService = navService;

            m_getStartedClickCommand = new RelayCommand(GetStarted);
        }

        public void GetStarted()
        {
            // Get started returns to the root of the navigation stack instead of going back a
            // single page, so every page pushed before this screen is dropped.
            m_navService.GoBackToRoot();
        }
    }
}

namespace Dorleren.Omt.Express.UI.Help
{
    using System;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using Dorleren.Omt.Express.Properties;
    using Dorleren.Omt.Express.UI.Navigation;

    /// <summary>
    /// A view model to support managing limited space to add maps. No actions are needed here since the user
    /// has to exit the app to work. The view model has commands that just close the dialog. The view model is
    /// presented to the user in a modal dialog.
    /// </summary>
    public class InsufficientSpaceViewModel : DialogViewModelBase
    {
        #region Private Members

        private readonly INavigationService m_navigationService;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets the learn more command, which closes the dialog.
        /// </summary>
        public ICommand LearnMoreCommand { get; }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        /// <value>
        /// The close command, just closes the dialog.
        /// </value>
        public ICommand CloseCommand { get; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Create a new object to drive the manage space dialog.
        /// </summary>
        /// <param name="navService">The navigation service.</param>
        public InsufficientSpaceViewModel(
            INavigationService navService)
        {
            // Null navigation service is rejected here even though the commands below only close
            // the dialog.
            m_navigationService = navService ?? throw new ArgumentNullException(nameof(navService));

            LearnMoreCommand = new RelayCommand(LearnMore);
            CloseCommand = new RelayCommand(CloseDialog);
        }

        #endregion Constructors

        #region Private Members

        /// <summary>
        /// Learn more opens nothing; it only closes the dialog, the same as CloseCommand.
        /// </summary>
        private void LearnMore()
        {
            CloseDialog();
        }

        #endregion Private Members
    }
}

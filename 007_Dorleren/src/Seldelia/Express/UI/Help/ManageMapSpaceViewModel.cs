namespace Dorleren.Omt.Express.UI.Help
{
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using Dorleren.Omt.Express.Properties;
    using Dorleren.Omt.Express.UI.Navigation;

    /// <summary>
    /// A view model to support managing limited space to add maps. No actions are needed here since the user
    /// has to exit the app to work. The view model has a command that just closes the dialog. The view model is
    /// presented to the user in a modal dialog.
    /// </summary>
    public class ManageMapSpaceViewModel : DialogViewModelBase
    {
        #region Public Properties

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
        public ManageMapSpaceViewModel()
        {
            // CloseDialog comes from DialogViewModelBase.
            CloseCommand = new RelayCommand(CloseDialog);
        }

        #endregion Constructors
    }
}

/*
 * Backs the help page. Two commands each pass a fixed support link to an injected link launcher,
 * and a send-logs child view model is exposed for binding. The selected help tab is held as a
 * property that notifies bindings when it is set. No state is shared between the commands beyond
 * the launcher.
 */
namespace Dorleren.Omt.Express.UI.Help
{
    using System;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using Dorleren.Omt.Express.Properties;
    using Dorleren.Omt.Express.UI.Navigation;
    using Dorleren.Omt.Express.UI.Util;

    /// <summary>
    /// The view model for the Help Page
    /// </summary>
    public class MainHelpViewModel : ResizableWindowViewModelBase
    {
        private const string MoreHelpLink = @"https://support.vendor.example/?productID=168768";
        private const string EnablePairingLink = @"https://support.vendor.example/sas/express/?productId=168768&contentId=2f0vGJzcfw25YTQEkzT1I7";
        /// <summary>
        /// Both link commands use this launcher, and neither checks what TryStart returns.
        /// </summary>
        private readonly ILinkProcess m_linkProcess;
        private HelpTab _selectedTab;

        public ICommand MoreHelpCommand { get; }

        public ICommand PairingHelpCommand { get; }

        public SendLogsViewModel SendLogsVM { get; }

        public HelpTab SelectedTab 
        { 
            get { return _selectedTab; }
            // Set stores the new tab and notifies the bound view.
            set { Set(ref _selectedTab, value); }
        }

        public MainHelpViewModel(
            ILinkProcess linkProcess,
            SendLogsViewModel sendLogsVm)
        {
            // Both dependencies are required; a null argument stops construction with an
            // ArgumentNullException naming it.
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            SendLogsVM = sendLogsVm ?? throw new ArgumentNullException(nameof(sendLogsVm));

            MoreHelpCommand = new RelayCommand(MoreHelp);
            PairingHelpCommand = new RelayCommand(PairingHelp);
        }

        private void MoreHelp()
        {
            // The link constant is passed as is; nothing is built from user input.
            m_linkProcess.TryStart(MoreHelpLink);
        }

        private void PairingHelp()
        {
            m_linkProcess.TryStart(EnablePairingLink);
        }
    }
}

/*
 * Dialog view model whose boolean result tells the caller whether to refresh the music library.
 * The refresh command sets true, read-more opens the help window on the music tab and sets false,
 * and OK closes without setting a result.
 */
using System;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Help;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.Media
{
    public class MusicHelpViewModel : DialogViewModelBase<bool>
    {
        private readonly INavigationService m_navService;

        public RelayCommand OkCommand { get; }
        public RelayCommand ReadMoreCommand { get; }
        public RelayCommand RefreshLibraryCommand { get; }
        
        public MusicHelpViewModel(INavigationService navigationService)
        {
            m_navService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));

            OkCommand = new RelayCommand(CloseDialog);
            ReadMoreCommand = new RelayCommand(ReadMore);
            RefreshLibraryCommand = new RelayCommand(() => Close(true));
        }

        private void ReadMore()
        {
            // The help window is opened and switched to its music tab before this dialog closes.
            m_navService.ShowWindow<MainHelpViewModel>().SelectedTab = HelpTab.Music;
            Close(false);
        }

        private void Close(bool refresh)
        {
            Result = refresh;
            CloseDialog();
        }
    }
}

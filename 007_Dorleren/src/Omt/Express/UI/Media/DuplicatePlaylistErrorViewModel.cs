/*
 * Dialog model for playlists reported as duplicates, each shown with its count. OK closes the
 * dialog; Read more opens the music help tab and then closes the dialog. A null or empty list is
 * rejected when the dialog is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Help;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.Media
{
    public class DuplicatePlaylistErrorViewModel : DialogViewModelBase
    {
        private readonly INavigationService _navService;

        public DuplicatePlaylistErrorViewModel(INavigationService navigationService, IEnumerable<KeyValuePair<string, int>> duplicatePlaylistList)
        {
            if (duplicatePlaylistList == null)
            {
                throw new ArgumentNullException(nameof(duplicatePlaylistList));
            }

            // An empty sequence is rejected, so the dialog always has at least one entry to list.
            if (!duplicatePlaylistList.Any())
            {
                throw new ArgumentException(nameof(duplicatePlaylistList));
            }

            _navService = navigationService;

            // Each entry is the key followed by the count text in parentheses, formatted from the
            // value. For example, a value of 3 fills the count text with 3.
            DuplicatePlaylists = duplicatePlaylistList.Select(x => x.Key + " (" + string.Format(Resources.DuplicateCountSelected, x.Value) + ")").ToList();
            OkCommand = new RelayCommand(CloseDialog);
            ReadMoreCommand = new RelayCommand(StartOpenHelp);
        }

        public string TitleText => Resources.DuplicatePlaylistErrorHeader;

        public string BodyText => Resources.DuplicatePlaylistErrorMessage;

        public List<string> DuplicatePlaylists { get; }

        public string OkButtonText => Resources.OkButton;

        public string ReadMoreButtonText => Resources.ReadMore;

        public RelayCommand OkCommand { get; }

        public RelayCommand ReadMoreCommand { get; }

        private void StartOpenHelp()
        {
            // Opens the help window and selects the music tab on the model it returns, then closes
            // this dialog.
            _navService.ShowWindow<MainHelpViewModel>().SelectedTab = HelpTab.Music;
            CloseDialog();
        }
    }
}

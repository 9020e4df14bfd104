/*
 * Dialog that asks the user for a music source and returns the chosen MusicSource? as its result.
 * Choosing Manual switches the same dialog to a folder picker stage instead of closing. Back
 * leaves the picker stage, or closes the dialog when the picker isn't shown.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Settings;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// Closing through Back leaves Result unset, so the caller receives no source.
    /// </summary>
    public class MusicSourceSelectionViewModel : DialogViewModelBase<MusicSource?>
    {
        private MusicSource? m_selectedMusicSource;
        private bool m_showFolderPicker;
        private bool m_showError;
        public ICommand BackCommand { get; }
        public ICommand ContinueCommand { get; }
        public MultipleFolderPickerViewModel MultipleFolderPickerViewModel { get; }

        public MusicSource? SelectedMusicSource
        {
            get => m_selectedMusicSource;
            set => Set(ref m_selectedMusicSource, value);
        }

        public bool ShowError
        {
            get => m_showError;
            set => Set(ref m_showError, value);
        }

        public bool ShowFolderPicker
        {
            get => m_showFolderPicker;
            set => Set(ref m_showFolderPicker, value);
        }

        public MusicSourceSelectionViewModel(MultipleFolderPickerViewModel multipleFolderPickerViewModel)
        {
            MultipleFolderPickerViewModel =
                multipleFolderPickerViewModel ?? throw new ArgumentNullException(nameof(multipleFolderPickerViewModel));
            BackCommand = new RelayCommand(Back);
            // Continue stays disabled until a source is chosen.
            ContinueCommand = new AsyncCommand(ContinueAsync, i => SelectedMusicSource != null);
        }

        private void Back()
        {
            if (ShowFolderPicker)
            {
                ShowFolderPicker = false;
            }
            else
            {
                CloseDialog();
            }
        }

        private async Task ContinueAsync(CancellationToken token)
        {
            if (ShowFolderPicker)
            {
                // Only the Manual choice enters the picker stage, so this saves the picked folders
                // and then falls through to return Manual.
                MultipleFolderPickerViewModel.SaveCommand.Execute(null);
            }
            else
            {
                switch (SelectedMusicSource)
                {
                    case MusicSource.Manual:
                        ShowFolderPicker = true;
                        return;
                    // If iTunes is chosen but no file exists at MyMusicTabViewModel.ItunesXmlPath,
                    // an error is shown and the dialog stays open. Other sources fall through and
                    // close.
                    case MusicSource.Itunes when !File.Exists(MyMusicTabViewModel.ItunesXmlPath):
                        ShowError = true;
                        return;
                }
            }

            // Result is set before CloseDialog so the closed dialog reports the chosen source.
            Result = SelectedMusicSource;
            CloseDialog();
        }
    }
}

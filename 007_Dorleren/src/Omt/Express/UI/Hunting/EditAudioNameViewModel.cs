/*
 * Runs a dialog for renaming a custom audio file, passing entry and validation to an
 * AudioNameEntryViewModel. Saving returns the new name as the dialog result, or cancels the dialog
 * when the name did not change.
 */
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Hunting
{
    public class EditAudioNameViewModel : DialogViewModelBase<string>
    {
        private readonly string m_previousFriendlyName;

        public string HeaderTitle => Resources.EditName;

        public IAsyncCommand SaveCommand { get; }

        public ICommand CancelCommand { get; }

        public INameEntryViewModel NameEntryVM { get; }

        public EditAudioNameViewModel(CustomAudioFile customAudio)
        {
            NameEntryVM = new AudioNameEntryViewModel(customAudio);
            
            m_previousFriendlyName = customAudio.FriendlyName;
            
            SaveCommand = new AsyncCommand(SaveAudioName);
            CancelCommand = new RelayCommand(CancelDialog);
        }

        /// <summary>
        /// A validation error leaves the dialog open. An empty entry falls back to the old name
        /// inside SaveNickname, so it compares equal here and the dialog cancels.
        /// </summary>
        private async Task SaveAudioName(CancellationToken arg)
        {
            var result = await NameEntryVM.SaveNickname();
            if (result == SaveNicknameResponse.Success)
            {
                // The comparison is ordinal, so a change in case alone, such as "bell" to "Bell",
                // counts as a rename.
                if (NameEntryVM.Nickname.Equals(m_previousFriendlyName))
                {
                    CancelDialog();
                }
                else
                {
                    Result = NameEntryVM.Nickname;
                    CloseDialog();
                }
            }
        }
    }
}

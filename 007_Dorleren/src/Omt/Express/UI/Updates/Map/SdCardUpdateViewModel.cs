using System;
using System.Windows.Input;
using Dorleren.Omt.Express.Wizard;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    /// <summary>
    /// Map update step that waits for the user to put a memory card in the device; Continue lets
    /// the map update install to the card, Cancel ends the update.
    /// </summary>
    public class SdCardUpdateViewModel : Completable<UpdateData>
    {
        public SdCardUpdateViewModel(UpdateConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            IsOnlyOption = config.IsOnlyOption;
            IsSdLocked = config.IsSdLocked;
            ContinueCommand = new RelayCommand(() => OnCompleted(new UpdateData { AllowSdInstall = true, Prerequisites = config.Prerequisites }));
            CancelCommand = new RelayCommand(OnAborted);
        }

        /// <summary>Whether the card is the only place the update can go.</summary>
        public bool IsOnlyOption { get; }

        public bool IsSdLocked { get; }

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }
    }
}

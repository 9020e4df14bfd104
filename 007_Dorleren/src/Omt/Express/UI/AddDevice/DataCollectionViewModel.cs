using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step that asks whether the device's usage data may be collected; it completes
    /// with the user's answer.
    /// </summary>
    public class DataCollectionViewModel : Completable<bool>
    {
        public IClientDevice Device { get; }

        public ICommand AllowCommand { get; }

        public ICommand DeclineCommand { get; }

        public DataCollectionViewModel(IClientDevice device)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            AllowCommand = new RelayCommand(() => OnCompleted(true));
            DeclineCommand = new RelayCommand(() => OnCompleted(false));
        }
    }
}

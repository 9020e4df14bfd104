using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step for a golf device: the hand the user swings with. It completes with true for
    /// right-handed, false for left-handed.
    /// </summary>
    public class GolfProfileViewModel : Completable<bool>
    {
        private bool m_isRightHanded = true;

        public IClientDevice Device { get; }

        public string HandednessLabel => Resources.GolfProfileHandednessLabel;

        public string RightHandedText => Resources.GolfProfileRightHanded;

        public string LeftHandedText => Resources.GolfProfileLeftHanded;

        public bool IsRightHanded
        {
            get { return m_isRightHanded; }
            set { Set(() => IsRightHanded, ref m_isRightHanded, value); }
        }

        public ICommand NextCommand { get; }

        public GolfProfileViewModel(IClientDevice device)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            NextCommand = new RelayCommand(() => OnCompleted(IsRightHanded));
        }
    }
}

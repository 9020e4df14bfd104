/*
 * Downloads the licence texts for the given addresses once, at construction, into Eulas. Accept
 * closes the dialog and Decline cancels it, both through DialogViewModelBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Shows licence agreements downloaded from their addresses; the dialog closes with true when
    /// the user accepts them.
    /// </summary>
    public class EulaViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Starts empty so bindings see a list before the download ends.
        /// </summary>
        private IReadOnlyList<string> m_eulas = new string[0];

        public EulaViewModel(IEnumerable<Uri> eulaUrls, IEulaServiceAgent eulaServiceAgent)
        {
            // The addresses are copied; a null sequence throws an exception here.
            EulaUrls = eulaUrls.ToList();
            AcceptCommand = new RelayCommand(CloseDialog);
            DeclineCommand = new RelayCommand(CancelDialog);
            LoadingTask = new TaskAdapter(LoadAsync(eulaServiceAgent), UiConstants.MiniumExecutionTimeShort);
        }

        public override string Title => Resources.LicenseAgreements;

        public IReadOnlyList<Uri> EulaUrls { get; }

        public IReadOnlyList<string> Eulas
        {
            get => m_eulas;
            private set => Set(ref m_eulas, value);
        }

        public TaskAdapter LoadingTask { get; }

        public RelayCommand AcceptCommand { get; }

        public RelayCommand DeclineCommand { get; }

        /// <summary>
        /// If the download fails, Eulas stays empty and the exception is carried by the task that
        /// LoadingTask wraps.
        /// </summary>
        private async System.Threading.Tasks.Task LoadAsync(IEulaServiceAgent eulaServiceAgent) =>
            Eulas = await eulaServiceAgent.DownloadEulasAsync(EulaUrls.ToList());
    }
}

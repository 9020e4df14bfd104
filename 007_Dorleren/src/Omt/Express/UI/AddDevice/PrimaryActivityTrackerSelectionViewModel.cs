/*
 * Backs a dialog that asks whether to make a device the primary activity tracker. One command
 * closes it as accepted, one cancels it, and one opens a help page through the injected link
 * process without closing the dialog.
 */
using System;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public class PrimaryActivityTrackerSelectionViewModel : DialogViewModelBase
    {
        private readonly ILinkProcess m_linkProcess;
        public RelayCommand AddAsPrimaryTrackerCommand { get; private set; }
        public RelayCommand CancelPrimaryTrackerCommand { get; private set; }
        public RelayCommand ViewMoreInformationCommand { get; private set; }
        /// <summary>
        /// Built once per instance by joining the configured connect base URL with a fixed help
        /// path and anchor.
        /// </summary>
        private readonly string MoreInfoUrl = PathUtil.SafeCombine(Overrides.ConnectBaseUrl, "en-US/help/how-to/#preferred-tracker");

        public PrimaryActivityTrackerSelectionViewModel(ILinkProcess linkProcess)
        {
            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            m_linkProcess = linkProcess;

            AddAsPrimaryTrackerCommand = new RelayCommand(CloseDialog);
            CancelPrimaryTrackerCommand = new RelayCommand(CancelDialog);
            // Opens MoreInfoUrl. The dialog stays open because neither CloseDialog nor
            // CancelDialog is called here.
            ViewMoreInformationCommand = new RelayCommand(() => { m_linkProcess.TryStart(MoreInfoUrl, null); });
        }
    }
}

/*
 * View model for a trading-terms dialog. It offers one command that opens the fixed terms page
 * through the injected link launcher, and another that ends the dialog. A true parameter closes
 * the dialog and false cancels it.
 */
using System;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    internal class TradingTermsViewModel : DialogViewModelBase
    {
        public TradingTermsViewModel(ILinkProcess linkProcess)
        {
            // Checked here so a missing launcher fails at construction instead of when the terms
            // link is clicked.
            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            m_linkProcess = linkProcess;

            // The bound parameter decides the outcome: true calls `CloseDialog`, and false calls
            // `CancelDialog`.
            m_closeDialogCommand = new RelayCommand<bool>(
                success =>
                {
                    if (success)
                    {
                        CloseDialog();
                    }
                    else
                    {
                        CancelDialog();
                    }
                });
            m_openTradingTermsCommand = new RelayCommand(OpenTradingTerms);
        }
        
        public ICommand CloseDialogCommand => m_closeDialogCommand;
        public ICommand OpenTradingTermsCommand => m_openTradingTermsCommand;

        private void OpenTradingTerms()
        {
            // The result of `TryStart` is ignored, so a failure to open the page leaves the dialog
            // unchanged.
            m_linkProcess.TryStart(TradingTermsAddress, null);
        }
        
        private readonly RelayCommand<bool> m_closeDialogCommand;
        private readonly RelayCommand m_openTradingTermsCommand;
        private readonly ILinkProcess m_linkProcess;

        private const string TradingTermsAddress = "https://www.vendor.example/shopterms";
    }
}

/*
 * Shows the canceled-order dialog of the white-label checkout and carries the checkout config
 * through it unchanged. The OK command completes the dialog with that same config. The contact
 * command opens the support page through the link process. Closing is always allowed, and the view
 * model never raises a close request of its own.
 */
namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    using System;
    using GalaSoft.MvvmLight.Command;
    using Dorleren.Omt.Express.UI.Navigation;
    using Dorleren.Omt.Express.UI.Util;
    using Dorleren.Omt.Express.Wizard;
    using Marine;

    public class OrderCanceledViewModel : Completable<WhiteLabelCheckoutConfig>, IModalCompletable<WhiteLabelCheckoutConfig>, ICloseableView
    {
        private readonly ILinkProcess m_linkProcess;

        public WhiteLabelCheckoutConfig WlcConfig { get; }

        /// <summary>
        /// Opens the customer support page.
        /// </summary>
        public RelayCommand ContactUsCommand { get; }

        public RelayCommand OkCommand { get; }

        /// <summary>
        /// The add and remove accessors discard handlers, so subscribers are never stored and this
        /// event is never raised.
        /// </summary>
        public event EventHandler<RequestCloseEventArgs> RequestClose
        {
            add
            {
            }

            remove
            {
            }
        }

        public bool CanClose => true;

        public OrderCanceledViewModel(ILinkProcess linkProcess, WhiteLabelCheckoutConfig config)
        {
            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            this.m_linkProcess = linkProcess;
            this.WlcConfig = config;

            this.ContactUsCommand = new RelayCommand(
                () =>
                {
                    this.m_linkProcess.TryStart("https://support.example/support");
                });

            this.OkCommand = new RelayCommand(
                () =>
                {
                    // Completion hands back exactly the config passed to the constructor.
                    this.OnCompleted(this.WlcConfig);
                });
        }

        /// <summary>
        /// No state needs releasing when the dialog closes.
        /// </summary>
        public void OnClose()
        {
        }
    }
}

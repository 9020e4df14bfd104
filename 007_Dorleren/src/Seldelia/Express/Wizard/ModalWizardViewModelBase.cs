namespace Dorleren.Omt.Express.Wizard
{
    using System;
    using NLog;
    using Dorleren.Omt.Express.UI.Navigation;

    /// <summary>
    /// A view model that is both a modal and a wizard.
    /// </summary>
    /// <seealso cref="Dorleren.Omt.Express.Wizard.WizardViewModelBase{T}" />
    public abstract class ModalWizardViewModelBase<T> : WizardViewModelBase<T>, ICloseableView where T : class, ICompletable, ICloseableView
    {
        #region Fields (1)
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        #endregion Fields

        #region Properties (2)

        /// <summary>
        /// Returns the title for the view.
        /// </summary>
        /// <value>The title.</value>
        public virtual string Title => "Dorleren Express";

        /// <summary>
        /// Returns true if the modal will allow its dialog to be closed.
        /// </summary>
        /// <value>True if the modal can be closed.</value>
        public virtual bool CanClose => true;

        #endregion Properties 

        #region Methods (4)

        // Public Methods (1) 

        /// <summary>
        /// See <see cref="ICloseable.OnClose"/>
        /// </summary>
        public virtual void OnClose() { }

        // Protected Methods (3) 

        /// <summary>
        /// Requests the dialog be closed with a positive result.
        /// </summary>
        protected virtual void CloseDialog()
        {
            // True is the positive dialog result; CancelDialog sends false.
            RequestClose?.Invoke(this, new RequestCloseEventArgs(true));
        }

        /// <summary>
        /// Requests the dialog be closed with a negative result.
        /// </summary>
        protected void CancelDialog()
        {
            // A false result marks the close as cancelled or negative.
            RequestClose?.Invoke(this, new RequestCloseEventArgs(false));
        }

        /// <summary>
        /// Starts the wizard execution after adding steps to the wizard.
        /// </summary>
        protected void StartWizard()
        {
            try
            {
                // The first call positions the wizard on its first step, so steps must be added
                // before this is called.
                MoveNextWizardStep();
            }
            catch (Exception e)
            {
                // A failure to start is reported through OnFailed, so the wizard completes as
                // failed instead of throwing to the caller.
                Logger.Error(e, "Unable to change start the wizard's first step");
                OnFailed(e);
            }
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Occurs when the view model would like to close.
        /// </summary>
        public event EventHandler<RequestCloseEventArgs> RequestClose;

        #endregion Events
    }
}

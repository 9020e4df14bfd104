/*
 * Runs a modal purchase wizard built from keyed steps. The constructor copies the request into a
 * WhiteLabelCheckoutConfig and registers the step sequence. Each move forward builds the next step
 * through a factory indexed by step key, passing that same config object, then refreshes the
 * notification banner for the new step. A failed payment swaps the receipt step for a canceled
 * step. Closing part way through asks the user to confirm, unless the flow was aborted or failed.
 */
using Autofac.Features.Indexed;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight.Command;
using Networking;
using Networking.Omt.Dto.ShopService;
using NLog;
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class WhiteLabelCheckoutWizardViewModel : ModalWizardViewModelBase<IModalCompletable<WhiteLabelCheckoutConfig>>
    {
        /// <summary>
        /// Step keys index m_stepFactory; the Bubble keys below group steps and map to titles in
        /// GetBubbleTitle.
        /// </summary>
        public const string StepUnassociatedPurchases = "WhiteLabelCheckoutStepUnassociatedPurchases";
        public const string StepCheckOut = "WhiteLabelCheckoutStepCheckOut";
        public const string StepReceipt = "WhiteLabelCheckoutStepReceipt";
        public const string StepCanceled = "WhiteLabelCheckoutStepCanceled";
        public const string BubbleCheckOut = "BubbleCheckOut";
        public const string BubbleReceipt = "BubbleReceipt";
        public const string BubbleSignIn = "BubbleSignIn";

        #region Member Variables

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly INavigationService m_navigationService;
        /// <summary>
        /// Maps a step key to a function that builds that step's view model from the shared config.
        /// </summary>
        private readonly IIndex<string, Func<WhiteLabelCheckoutConfig, IModalCompletable<WhiteLabelCheckoutConfig>>> m_stepFactory;
        private NotificationBanner m_notificationBanner;

        #endregion Member Variables

        #region Properties

        public IClientDevice Device { get; }
        public IAccount Account { get; }
        public WhiteLabelCheckoutConfig WlcConfig { get; }
        public IPurchasableItem PurchasableItem { get; }
        public System.Windows.Input.ICommand LoadedCommand { get; }
        public System.Windows.Input.ICommand CloseCommand { get; }
        public NotificationBanner NotificationBanner
        {
            get => m_notificationBanner;
            set => Set(() => NotificationBanner, ref m_notificationBanner, value);
        }

        public override bool CanClose
        {
            get
            {
                // With no current step, closing is allowed without a prompt.
                if (CurrentKeyedStep == null)
                {
                    return true;
                }

                // Only show the warning if they are part way through the purchase flow.
                if (CurrentKeyedStep.Key == StepReceipt || CurrentKeyedStep.Key == StepCanceled || !m_shouldShowCloseWarning)
                {
                    return true;
                }

                MessageViewModel vm = MessageViewModel.CreateMultiOptionMessage(Express.Properties.Resources.WlcExitTitle, Express.Properties.Resources.WlcExitBody,
                    Express.Properties.Resources.WlcContinuePurchaseButton, Express.Properties.Resources.WlcExitButton);

                // A true result from the prompt keeps the dialog open; any other result lets it
                // close.
                if (m_navigationService.ShowModal(vm, false))
                {
                    return false;
                }

                return true;
            }
        }

        #endregion Properties


        /// <summary>
        /// Starts true and is cleared by OnAborted and OnFailed, which turns off the close prompt
        /// in CanClose.
        /// </summary>
        private bool m_shouldShowCloseWarning = true;

        public WhiteLabelCheckoutWizardViewModel(WhiteLabelCheckoutRequest request, INavigationService navigationService,
            IIndex<string, Func<WhiteLabelCheckoutConfig, IModalCompletable<WhiteLabelCheckoutConfig>>> stepFactory)
        {
            AreBubblesVisible = false;
            Device = request.Device;
            Account = request.Account;
            PurchasableItem = request.Item;
            m_navigationService = navigationService;
            m_stepFactory = stepFactory;
            // The wizard starts when LoadedCommand executes, not in the constructor.
            LoadedCommand = new RelayCommand(StartWizard);
            CloseCommand = new RelayCommand(CloseDialog);
            WlcConfig = new WhiteLabelCheckoutConfig
            {
                Locale = request.Locale,
                PurchasableItem = PurchasableItem,
                PromotionCodes = request.PromotionCodes,
                Country = request.Country,
                ProductType = request.Item.ProductType,
                FlowType = request.FlowType
            };
            // Only step keys are registered here; step view models are built in
            // MoveNextWizardStep.
            InitSteps();
        }

        public override void OnClose()
        {
            // On the canceled step, closing also returns to the device dashboard, or to the
            // account dashboard when there is no device.
            if (CurrentKeyedStep.Key == StepCanceled)
            {
                if (Device != null)
                {
                    m_navigationService.NavigateToDashboard(Device, new NavigationArgs(false));
                }
                else if (Account != null)
                {
                    m_navigationService.NavigateToDashboard(Account, new NavigationArgs(false));
                }
            }

            // The current step gets OnClose after any dashboard navigation.
            CurrentKeyedStep.Step.OnClose();
        }

        protected override void OnFinished()
        {
            CloseDialog();
        }

        protected override void OnAborted()
        {
            // Cleared before CloseDialog, so any CanClose check from here on returns true without
            // prompting.
            m_shouldShowCloseWarning = false;
            CloseDialog();
        }

        protected override void OnFailed(Exception exception)
        {
            m_shouldShowCloseWarning = false;
            CloseDialog();
        }

        protected override string GetBubbleTitle(string bubbleKey)
        {
            switch (bubbleKey)
            {
                case BubbleCheckOut:
                    return Express.Properties.Resources.WizardCheckOut;
                case BubbleReceipt:
                    return Express.Properties.Resources.WizardReceipt;
                case BubbleSignIn:
                    return Express.Properties.Resources.WizardSignIn;
            }

            // Unknown bubble keys get an empty title.
            return string.Empty;
        }

        protected override void MoveNextWizardStep()
        {
            IKeyedStep<IModalCompletable<WhiteLabelCheckoutConfig>> nextKeyedStep = null;
            // Payment failure is checked only when leaving the checkout step, by reading
            // OrderStatus from the shared config.
            if (CurrentKeyedStep?.Key == StepCheckOut && WlcConfig.OrderStatus == OrderStatus.PaymentFailed)
            {
                // The receipt is removed and the canceled step inserted before NextStepKey is
                // read, so the key used below reflects the changed sequence.
                RemoveStep(StepReceipt);
                AddStepAfter(StepCheckOut, StepCanceled);
                nextKeyedStep = new WhiteLabelCheckoutStep(NextStepKey, m_stepFactory[NextStepKey](WlcConfig), WlcConfig);
            }
            else if (NextStepKey != null)
            {
                nextKeyedStep = new WhiteLabelCheckoutStep(NextStepKey, m_stepFactory[NextStepKey](WlcConfig), WlcConfig);
            }

            // With no next key, nextKeyedStep stays null and is still passed on.
            SetNewStep(nextKeyedStep);
            // The banner is chosen from CurrentKeyedStep, so it is refreshed after the new step is
            // set.
            ConfigNotificationBanner();
        }

        private void InitSteps()
        {
            // Without a device, the unassociated purchases step is skipped, so checkout is the
            // first step.
            if (Device == null)
            {
                AddStep(BubbleCheckOut, StepCheckOut);
            }
            else
            {
                AddStep(BubbleCheckOut, StepUnassociatedPurchases, StepCheckOut);
            }
            // The receipt gets its own bubble and is the last registered step.
            AddStep(BubbleReceipt, StepReceipt);
        }

        private void ConfigNotificationBanner()
        {
            // Show a success notification when an order is purchased
            if (CurrentKeyedStep.Key == StepReceipt)
            {
                NotificationBanner = NotificationBanner.CreateGlobalNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Success,
                    Express.Properties.Resources.WlcOrderCompleteBanner,
                    null,
                    NotificationPriorityLevel.Normal);
            }
            else if (CurrentKeyedStep.Key == StepCanceled)
            {
                NotificationBanner = NotificationBanner.CreateGlobalNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Error,
                    Express.Properties.Resources.OrderCouldNotBeProcessed,
                    null,
                    NotificationPriorityLevel.Normal);
            }
            else
            {
                //starting or in progress
                string itemDisplayName = null;
                // With a device, the item name is formatted together with the device model through
                // the WlcPurchasedForYour resource; otherwise the plain display name is used.
                if (Device != null)
                {
                    itemDisplayName = string.Format(Express.Properties.Resources.WlcPurchasedForYour, WlcConfig.PurchasableItem.DisplayName, Device.Model);
                }
                else
                {
                    itemDisplayName = WlcConfig.PurchasableItem.DisplayName;
                }
                // The title is the Purchasing resource, a space, then that name.
                string notificationTitle = $@"{Express.Properties.Resources.Purchasing} {itemDisplayName}";

                NotificationBanner = NotificationBanner.CreateGlobalNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Cart,
                    notificationTitle,
                    null,
                    NotificationPriorityLevel.Normal);
            }
        }
    }
}

/*
 * Backs the utilities tab of the marine screen. It supplies the tab title and gear icon paths,
 * exposes the marine settings view model, and offers a command that removes the vessel's account.
 * It keeps its own account reference, replaced whenever an AccountAddedMessage arrives through the
 * subscription service for the same customer GUID. Removal first asks the user to confirm in a
 * modal, then calls the account service with that GUID, and only after it succeeds returns
 * navigation to the root. Dispose unsubscribes from the message and disposes the settings view
 * model, which this tab treats as its own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
   /// <summary>
   /// Utilities tab for marine devices
   /// </summary>
   public class MarineUtilitiesTabViewModel : ViewModelBase, IManagementTab, IDisposable
   {
      private static readonly string UtilTabIconPath =
         "pack://application:,,,/Resources/Graphics/Express_Tab_Icon_Gear_Black.png";

      private static readonly string UtilTabHighlightIconPath =
          "pack://application:,,,/Resources/Graphics/Express_Tab_Icon_Gear_Highlight.png";

      private static readonly string UtilTabSelectedIconPath =
          "pack://application:,,,/Resources/Graphics/Express_Tab_Icon_Gear_Normal.png";

      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

      private readonly INavigationService m_navigationService;

      private readonly IAccountService m_accountService;

      private readonly ISubService m_subService;

      private IAccount m_account;

      /// <inheritdoc />
      public event Action<IManagementTab> SelectionRequested;
      /// <inheritdoc />
      public string Title => Properties.Resources.TabUtilities;
      /// <inheritdoc />
      public string IconPath => UtilTabIconPath;
      /// <inheritdoc />
      public string IconHighlightPath => UtilTabHighlightIconPath;
      /// <inheritdoc />
      public string IconSelectedPath => UtilTabSelectedIconPath;
      /// <inheritdoc />
      public ManageTabs TabType => ManageTabs.MarineUtilities;

      /// <summary>
      /// Remove the device from the Manger
      /// </summary>
      public AsyncCommand RemoveCommand { get; }
      /// <summary>
      /// VM for settings and alerts in this tab
      /// </summary>
      public MarineSettingsViewModel MarineSettingsVm { get; }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="navigationService"></param>
      /// <param name="account"></param>
      /// <param name="accountService"></param>
      /// <param name="marineSettingsVM"></param>
      /// <param name="subService"></param>
      public MarineUtilitiesTabViewModel(INavigationService navigationService,
          IAccount account,
          IAccountService accountService,
          MarineSettingsViewModel marineSettingsVM,
          ISubService subService)
      {
         if (account == null)
            throw new ArgumentNullException(nameof(account));
         // A missing Country fails construction, and the exception names the parameter "Country",
         // because nameof yields only the last member name.
         if (account?.Country == null)
            throw new ArgumentNullException(nameof(account.Country));
         m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
         m_account = account;
         m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
         m_subService = subService ?? throw new ArgumentNullException(nameof(subService));

         // RemoveCommand runs RemoveVesselAsync, so removal is started by the bound command, not
         // by a direct call.
         RemoveCommand = new AsyncCommand(RemoveVesselAsync);
         MarineSettingsVm = marineSettingsVM ?? throw new ArgumentNullException(nameof(marineSettingsVM));

         // This subscription is paired with the Unsubscribe in Dispose, which keeps the service
         // from calling a disposed tab.
         m_subService.Subscribe<AccountAddedMessage>(OnAccountAddedMessage);
      }


      /// <inheritdoc />
      public void Dispose()
      {
         m_subService.Unsubscribe<AccountAddedMessage>(OnAccountAddedMessage);
         // The settings view model is disposed together with this tab, so it should not be used
         // elsewhere after this call.
         MarineSettingsVm?.Dispose();
      }

      /// <inheritdoc />
      public void OnSelected()
      { }

      void OnAccountAddedMessage(AccountAddedMessage message)
      {
         // Only a replacement account with the same GUID is kept. Removal therefore always targets
         // the same customer while using the latest account instance.
         if (m_account.CustomerGuid == message.Account.CustomerGuid)
         {
            m_account = message.Account;
         }
      }

      private async Task RemoveVesselAsync(CancellationToken arg)
      {
         var message = MessageViewModel.CreateMultiOptionMessage(
             title: Properties.Resources.RemoveFromExpress,
             body: Properties.Resources.RemoveVesselBody,
             acceptText: Properties.Resources.Remove,
             cancelText: Properties.Resources.Cancel);
         // A false response, meaning the prompt was declined, ends the command with nothing
         // removed and no navigation.
         var response = m_navigationService.ShowModal(message, true);
         if (response)
         {
            try
            {
               await m_accountService.RemoveAccountAsync(m_account.CustomerGuid);
            }
            catch (Exception e)
            {
               Logger.Error(e, $"Failed to remove marine item from hub.");
               // The error is logged and then rethrown unchanged. This skips GoBackToRoot and
               // leaves the exception to the command that ran this method.
               throw;
            }
            // go to Manager Root View
            m_navigationService.GoBackToRoot();
         }
      }
   }
}

/*
 * Builds each dialog's text from resource strings and shows it as a modal through the navigation
 * service. Permission prompts use a two-option message whose answer decides which items are
 * returned. The limit dialogs use a one-option message whose result is ignored. ShowLimit lays out
 * their body as an opening paragraph, one bulleted app name per line and a closing paragraph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Update.ConnectIq;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    /// <summary>
    /// The dialogs of installing Connect IQ apps: accepting an app's permissions, and the app
    /// slot and storage limits of the device.
    /// </summary>
    public class IqInstallHelper : IIqInstallHelper
    {
        private readonly INavigationService m_navigationService;

        public IqInstallHelper(INavigationService navigationService)
        {
            m_navigationService = navigationService;
        }

        /// <summary>
        /// Asks the user to accept the permissions of each app that has new ones, and returns the
        /// apps that may be installed: those without new permissions and those accepted.
        /// </summary>
        public IEnumerable<IIqItem> AcceptIqPermisions(IEnumerable<IIqItem> itemsToInstall)
        {
            // Filled eagerly, so every permission prompt is shown during this call, one per item
            // in input order.
            var accepted = new List<IIqItem>();
            foreach (var item in itemsToInstall)
            {
                // Null permissions count as none, so such an item is accepted without a prompt.
                var permissions = item.Permissions ?? new Networking.ITServices.Dto.ConnectIq.Permission[0];
                if (!item.PermissionsChanged || permissions.Length == 0)
                {
                    accepted.Add(item);
                    continue;
                }

                // Each permission's label is the resource named "IqPermission" followed by its
                // string form, falling back to that string form when the resource is missing.
                var names = permissions.Select(p => Resources.ResourceManager.GetString("IqPermission" + p, Resources.Culture) ?? p.ToString());
                var body = string.Join(Environment.NewLine, new[] { Resources.IqPermissionBody1 }.Concat(names.Select(n => "• " + n)).Concat(new[] { Resources.IqPermissionBody2 }));
                // A true result from the modal (the Install option) accepts the item; otherwise it
                // is left out of the result without further notice.
                if (m_navigationService.ShowModal(MessageViewModel.CreateMultiOptionMessage(item.DisplayName, body, Resources.Install, Resources.Cancel)))
                {
                    accepted.Add(item);
                }
            }

            return accepted;
        }

        /// <summary>
        /// The update flag switches both body paragraphs to their update wording; the title stays
        /// the same.
        /// </summary>
        public void ShowIqSpaceErrorDialog(IEnumerable<string> appNames, bool isUpdate) =>
            ShowLimit(Resources.IqStorageLimitReached,
                isUpdate ? Resources.IqStorageLimitUpdateBody1 : Resources.IqStorageLimitBody1,
                appNames,
                isUpdate ? Resources.IqStorageLimitUpdateBody2 : Resources.IqStorageLimitBody2);

        public void ShowIqSlotsErrorDialog(IEnumerable<string> appNames) =>
            ShowLimit(Resources.IqAppLimitReached, Resources.IqAppLimitBody1, appNames, Resources.IqAppLimitBody2);

        public void ShowManageSlotsLimitDialog() =>
            m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Resources.IqAppLimitReached, Resources.IqSlotLimitReachedManage, Resources.Continue));

        public void ShowManageSpaceLimitDialog() =>
            m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Resources.IqStorageLimitReached, Resources.IqSpaceLimitReachedManage, Resources.Continue));

        private void ShowLimit(string title, string bodyStart, IEnumerable<string> appNames, string bodyEnd)
        {
            var body = string.Join(Environment.NewLine, new[] { bodyStart }.Concat(appNames.Select(n => "• " + n)).Concat(new[] { bodyEnd }));
            m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(title, body, Resources.Continue));
        }
    }
}

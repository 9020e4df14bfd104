/*
 * Helps install Iq items: it keeps the items whose permissions are accepted and shows error
 * dialogs for space or slot limits.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Update.ConnectIq;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    public interface IIqInstallHelper
    {
        /// <returns>the items that were accepted to be installed</returns>
        IEnumerable<IIqItem> AcceptIqPermisions(IEnumerable<IIqItem> itemsToInstall);

        /// <summary>
        /// isUpdate marks whether the named apps were being updated rather than installed.
        /// </summary>
        void ShowIqSpaceErrorDialog(IEnumerable<string> appNames, bool isUpdate);

        void ShowIqSlotsErrorDialog(IEnumerable<string> appNames);

        void ShowManageSlotsLimitDialog();

        void ShowManageSpaceLimitDialog();
    }
}

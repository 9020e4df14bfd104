/*
 * A device management tab with a title, icon paths for three states, its ManageTabs kind, an event
 * requesting selection and a selection callback. The enum lists the tab kinds.
 */
using System;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public interface IManagementTab
    {
        string Title { get; }
        string IconPath { get; }
        string IconHighlightPath { get; }
        string IconSelectedPath { get; }
        ManageTabs TabType { get; }

        /// <summary>
        /// The event argument is the tab that asks to be selected.
        /// </summary>
        event Action<IManagementTab> SelectionRequested;

        void OnSelected();
    }

    public enum ManageTabs
    {
        Info,
        Utilities,
        PurchasedDlc,
        Manuals,
        MarineDevices,
        MarineUtilities,
        MarineManuals,
        Privacy,
        Connect
    }
}

/*
 * Shows a wizard step for a map update that cannot be installed, and lets the user cancel or open
 * a support page. The constructor checks every argument and requires the first configured update
 * to be an IDeviceMapUpdate. It then posts an error banner from the UnableToInstallNotification
 * resource, wires the two commands and marks the task bar as awaiting the user. The banner is
 * tagged with a key that NotificationFilters returns, so this consumer receives its own
 * notification. Size reports the total byte count of the recommended map content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using GalaSoft.MvvmLight.Command;
using NotificationType = Dorleren.Omt.Express.UI.Notification.NotificationType;

namespace Dorleren.Omt.Express.UI.Updates.Map;

public class AoemSpaceViewModel : Completable<UpdateData>, INotificationConsumer
{
    private const string ZalnodorUrl = "https://headunit-maps.example/support/";
    /// <summary>
    /// The banner in the constructor and the filter in NotificationFilters both use this key, so
    /// the two must stay equal for the banner to reach this view model.
    /// </summary>
    private const string ZalnodorSpaceNotifications = "Dorleren.Omt.Express.UI.Updates.Map.AoemSpaceViewModel.ZalnodorSpaceNotifications";

    private readonly IDeviceMapUpdate m_mapUpdate;
    private readonly ILinkProcess m_linkProcess;

    public AoemSpaceViewModel(UpdateConfig config, ILinkProcess linkProcess, INotificationManager notificationManager, ITaskBarInfo taskBarInfo, IClientDevice device)
    {
        if (config == null)
        {
            throw new ArgumentNullException(nameof(config));
        }

        if (config.Updates == null || !config.Updates.Any())
        {
            throw new ArgumentException("There must be at least one update.");
        }

        // Only the first update is checked, so a non-map update at index 0 throws even when later
        // entries are map updates.
        var mapUpdate = config.Updates.First() as IDeviceMapUpdate;
        if (mapUpdate == null)
        {
            throw new ArgumentException("No map update available.");
        }

        if (linkProcess == null)
        {
            throw new ArgumentNullException(nameof(linkProcess));
        }

        if (notificationManager == null)
        {
            throw new ArgumentNullException(nameof(notificationManager));
        }

        if (taskBarInfo == null)
        {
            throw new ArgumentNullException(nameof(taskBarInfo));
        }

        if(device == null)
        {
            throw new ArgumentNullException(nameof(device));
        }

        m_mapUpdate = mapUpdate;
        m_linkProcess = linkProcess;
        Device = device;

        // The banner is posted during construction, so each new instance adds another one.
        var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error,
            Resources.UnableToInstallNotification, ZalnodorSpaceNotifications);
        notificationManager.AddNotification(notification);
        FormattingLinkCommand = new RelayCommand(NavigateToFormattingLink);
        CancelCommand = new RelayCommand(OnAborted);
        taskBarInfo.ShowPendingUserAction();
    }

    public RelayCommand FormattingLinkCommand { get; }

    public RelayCommand CancelCommand { get; }

    public double Size
    {
        get
        {
            // Recommended content is preferred, and the first item is the fallback. First() throws
            // if AllContent is empty.
            var candidate = m_mapUpdate.AllContent.FirstOrDefault(i => i.IsRecommended) ?? m_mapUpdate.AllContent.First();
            // A null additional size counts as zero. For example, ImageSize 2000 with extras of
            // 300 and null gives 2300.
            return candidate.ImageSize + candidate.AdditionalContent.Sum(i => i.Size ?? 0);
        }
    }

    public IEnumerable<NotificationFilter> NotificationFilters
    {
        get { return new[] { NotificationFilter.CreateFilter(ZalnodorSpaceNotifications) }; }
    }

    public IClientDevice Device { get; }

    private void NavigateToFormattingLink()
    {
        // TryStart's result is ignored, so a failure to open the link does not reach the user.
        m_linkProcess.TryStart(ZalnodorUrl);
    }
}

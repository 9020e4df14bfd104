/*
 * Tray operations: background execution, launch settings and notification permissions, and showing
 * tray notifications.
 */
using Dorleren.Omt.Express.TrayApi;

namespace Dorleren.Omt.Express.Handlers
{
    public interface ITrayProxy
    {
        void SetBackgroundExecutionPermissions(BackgroundExecutionRequest request);
        void SetExpressLaunchPermissions(LaunchSettingsRequest request);
        void DisplayTrayNotification(TrayNotificationRequest request);
        void SetNotificationDisplayPermissions(DisplayPermissionsRequest request);
    }
}

/*
 * WCF contract through which another process drives the tray. The four permission and notification
 * calls are request/reply, each carrying one request message; Shutdown is the exception.
 */
using System.ServiceModel;

namespace Dorleren.Omt.Express.TrayApi
{
    [ServiceContract]
    public interface ITrayCommunicationService
    {
        [OperationContract]
        void SetBackgroundExecutionPermissions(BackgroundExecutionRequest request);

        [OperationContract]
        void SetExpressLaunchPermissions(LaunchSettingsRequest request);

        [OperationContract]
        void DisplayTrayNotification(TrayNotificationRequest request);

        [OperationContract]
        void SetNotificationDisplayPermissions(DisplayPermissionsRequest request);

        /// <summary>
        /// One-way, so the caller gets no reply and does not wait for the shutdown handlers to
        /// finish.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Shutdown();
    }
}

/*
 * Server side of the tray contract, run as one shared instance that serves all clients. Each
 * operation ignores a null request, copies the request's fields into event arguments and raises
 * the matching event, so the hosting tray code does the real work in its handlers. Shutdown only
 * raises ShutdownReceived. Handlers run synchronously on the call's thread, so a request/reply
 * operation returns only after every subscriber has finished.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using NLog;

namespace Dorleren.Omt.Express.TrayApi
{
    /// <summary>
    /// Single instance with single concurrency means one object handles every client and calls are
    /// serialized, so this service never runs two handlers at once.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
    public class TrayCommunicationService : ITrayCommunicationService
    {
        private static readonly Logger s_logger = LogManager.GetCurrentClassLogger();

        public TrayCommunicationService()
        {
            s_logger.Info("TrayCommunicationService - initialized");
            
            Notifications = new List<string>();
        }

        public event EventHandler<TrayNotificationReceivedEventArgs> TrayNotificationReceived;
        public event EventHandler<PermissionsChangedEventArgs> DisplayPermissionsChanged;
        public event EventHandler<PermissionsChangedEventArgs> BackgroundExecutionPermissionsChanged;
        public event EventHandler<PermissionsChangedEventArgs> ExpressLaunchPermissionsChanged;
        public event EventHandler ShutdownReceived;

        public List<string> Notifications { get; private set; }

        public void SetBackgroundExecutionPermissions(BackgroundExecutionRequest request)
        {
            // A null request returns quietly without raising an event, so subscribers only ever
            // receive a populated flag.
            if (request == null)
            {
                return;
            }

            var eventArgs = new PermissionsChangedEventArgs { HasPermissions = request.HasBackgroundExecutionPermissions };
            OnBackgroundExecutionPermissionsChanged(eventArgs);
        }

        public void SetExpressLaunchPermissions(LaunchSettingsRequest request)
        {
            if (request == null)
            {
                return;
            }

            var eventArgs = new PermissionsChangedEventArgs { HasPermissions = request.HasExpressLaunchPermissions };
            OnExpressLaunchPermissionsChanged(eventArgs);
        }

        public void DisplayTrayNotification(TrayNotificationRequest request)
        {
            if (request == null)
            {
                return;
            }

            // Null fields become empty strings so handlers need no null checks; for example, Title
            // null with Notification "Done" gives ("", "Done").
            var eventArgs = new TrayNotificationReceivedEventArgs { Title = request.Title ?? string.Empty, Notification = request.Notification ?? string.Empty };
            OnTrayNotificationReceived(eventArgs);
        }

        public void SetNotificationDisplayPermissions(DisplayPermissionsRequest request)
        {
            if (request == null)
            {
                return;
            }

            var eventArgs = new PermissionsChangedEventArgs { HasPermissions = request.ShouldDisplayNotifications };
            OnDisplayPermissionsChanged(eventArgs);
        }

        public void Shutdown()
        {
            OnShutdown();
        }
        
        /// <summary>
        /// These raise methods are protected virtual, so a subclass can intercept an event before
        /// subscribers see it.
        /// </summary>
        protected virtual void OnTrayNotificationReceived(TrayNotificationReceivedEventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the check and the call cannot leave it null.
            var handler = TrayNotificationReceived;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnDisplayPermissionsChanged(PermissionsChangedEventArgs e)
        {
            var handler = DisplayPermissionsChanged;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnExpressLaunchPermissionsChanged(PermissionsChangedEventArgs e)
        {
            var handler = ExpressLaunchPermissionsChanged;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnBackgroundExecutionPermissionsChanged(PermissionsChangedEventArgs e)
        {
            var handler = BackgroundExecutionPermissionsChanged;
            if (handler != null) handler(this, e);
        }
        
        protected virtual void OnShutdown()
        {
            var handler = ShutdownReceived;
            // ShutdownReceived carries no data, so a new empty EventArgs is sent.
            if (handler != null) handler(this, new EventArgs());
        }
    }

    public class TrayNotificationReceivedEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Notification { get; set; }
    }

    public class PermissionsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// This holds the flag from whichever request raised the event: display, express launch or
        /// background execution.
        /// </summary>
        public bool HasPermissions { get; set; }
    }
}

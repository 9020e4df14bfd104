/*
 * Runs the restart step that follows a software transfer. It shows restart instructions chosen by
 * device capability and market segment, and completes once the device has come back.
 * Device-changed messages reach OnDeviceChangedMessageAsync. That handler completes whichever
 * completion source OnRunAsync has created so far: disconnected, connected or
 * software-update-complete. OnRunAsync records the firmware version of the attached device, ejects
 * it when restart is automatic, and waits for its removal. It then waits either for the device to
 * reconnect or, on auto OEM devices, for a reinsertion with a different firmware version. A
 * one-shot timer sets AutomaticRestartTimedOut after two minutes, and CancelCommand navigates to
 * the dashboard.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Subscription;
using Networking.Omt.Dto.UnitService;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Update;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Software
{
    public class RestartDeviceViewModel : AsyncCompletable<UpdateData>, INotificationConsumer, IDisposable
    {
        /// <summary>The device service</summary>
        private readonly IDeviceService m_deviceService;

        /// <summary>The subscription service</summary>
        private readonly ISubService m_subService;

        /// <summary>The notification manager</summary>
        private readonly INotificationManager m_notificationManager;

        /// <summary>The navigation service</summary>
        private readonly INavigationService m_navigationService;

        /// <summary>Update configuration</summary>
        private readonly UpdateConfig m_updateConfig;

        /// <summary> Flag to determine the "page" for this notificaion message </summary>
        private readonly string m_pageTag;
        
        /// <summary>
        /// The firmware version read before the restart. CheckIsSoftwareUpdateCompleteAsync
        /// compares it with the reattached device's version. It stays null when no device was
        /// attached at the start of the run.
        /// </summary>
        private string m_previousFirmwareVersion;
        private bool m_isReadingMemoryCard;
        private bool m_automaticRestartTimedOut;

        /// <summary>Task completion source returned whenever device is connected</summary>
        private TaskCompletionSource<bool> m_connectedTcs;

        /// <summary>Task completion source returned whenever device is disconnected</summary>
        private TaskCompletionSource<bool> m_disconnectedTcs;

        /// <summary>Task completion source returned whenever the software update is complete</summary>
        private TaskCompletionSource<bool> m_softwareUpdateCompeleteTcs;

        private TaskCompletionSource<bool> m_onContinueTcs;

        public string Title { get; }

        public IClientDevice Device { get; }

        /// <summary>
        /// True only while CheckIsSoftwareUpdateCompleteAsync is querying the reattached device.
        /// </summary>
        public bool IsReadingMemoryCard
        {
            get { return m_isReadingMemoryCard; }
            set
            {
                Set(() => IsReadingMemoryCard, ref m_isReadingMemoryCard, value);
            }
        }

        /// <summary>
        /// Computed once in the constructor. It stays false when the device has no DeviceExtension.
        /// </summary>
        public bool IsAutomaticRestart { get; }
        
        /// <summary>
        /// Set to true by the timer in OnRunAsync two minutes after the run starts. Nothing in this
        /// class resets it.
        /// </summary>
        public bool AutomaticRestartTimedOut
        {
            get { return m_automaticRestartTimedOut; }
            set
            {
                Set(ref m_automaticRestartTimedOut, value);
            }
        }
        
        public bool SupportsAutoOemUpdates => Device.Capabilities.SupportsAutoOemUpdates;

        /// <summary> Returns a notification filter that allows notifications tagged for this page. </summary>
        public IEnumerable<NotificationFilter> NotificationFilters => new [] {NotificationFilter.CreateFilter(m_pageTag)};

        /// <summary>Gets the command that cancels the current workflow</summary>
        public RelayCommand CancelCommand { get; }

        public string RestartStepOne { get; }
        public string RestartStepTwo { get; }
        public string RestartStepThree { get; }
        public string RestartStepTwoNotePrefix { get; }
        public string RestartStepTwoNoteMessage { get; }
        public string RestartStepThreeNotePrefix { get; }
        public string RestartStepThreeNoteMessage { get; }

        public RestartDeviceViewModel(IClientDevice device,
                                      IDeviceService deviceService,
                                      ISubService subService,
                                      INotificationManager notificationManager,
                                      INavigationService navigationService,
                                      ITaskBarInfo taskBarInfo,
                                      UpdateConfig config)
        {
            m_pageTag = Guid.NewGuid().ToString();
            Device = device?? throw new ArgumentNullException(nameof(device));
            m_deviceService = deviceService?? throw new ArgumentNullException(nameof(deviceService));
            m_subService = subService?? throw new ArgumentNullException(nameof(subService));
            m_notificationManager = notificationManager?? throw new ArgumentNullException(nameof(notificationManager));
            m_navigationService = navigationService;
            m_updateConfig = config?? throw new ArgumentNullException(nameof(config));

            if(taskBarInfo == null) throw new ArgumentNullException(nameof(taskBarInfo));

            // Automatic restart needs two things: the eject-after-transfer flag, and at least one
            // SoftwareUpdate in the config that is the primary firmware.
            if(device.XmlDevice.Extensions.DeviceExtension != null)
            {
                IsAutomaticRestart = device.XmlDevice.Extensions.DeviceExtension.EjectAfterFirmwareTransfer &&
                                     m_updateConfig.Updates.Any(i => (i is Service.Update.Software.SoftwareUpdate)
                                                                    && (i as Service.Update.Software.SoftwareUpdate).IsPrimaryFirmware);
            }

            // The automatic-restart title overrides both the auto OEM title and the model-specific
            // restart title.
            var title = SupportsAutoOemUpdates ? Properties.Resources.InstallSoftwareInVehicle
                                               : string.Format(Properties.Resources.RestartTitle, Device.Model);

            if (IsAutomaticRestart)
            {
                title = Properties.Resources.UpdatingSoftware;
            }

            // CurrentStepGroup is shown plus one. For example, group 1 of 4 is formatted as step 2
            // of 4.
            Title = string.Format(Properties.Resources.StepTitleFormat,
                                  config.CurrentStepGroup+1,
                                  config.TotalStepGroups,
                                  title);

            // The handler reads the completion sources, which are assigned only once OnRunAsync
            // reaches each wait (the disconnect one before the eject).
            m_subService.SubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);

            // The taskbar shows a pending user action as soon as this page is constructed.
            taskBarInfo.ShowPendingUserAction();
            CancelCommand = new RelayCommand(() =>
            {
                m_navigationService.NavigateToDashboard(this.Device, new NavigationArgs(false));
            });

            // The segment matters only on the branch for devices without auto OEM support.
            var segment = Device.Capabilities.MarketSegment;

            // Auto OEM devices get three AOEM steps with no notes. On other devices, automotive
            // units get a hint on step three, watches get a note on step two, and all remaining
            // segments get a hint on step two.
            if (SupportsAutoOemUpdates)
            {
                RestartStepOne = Dorleren.Omt.Express.Properties.Resources.RestartAOEMStep1;
                RestartStepTwo = Dorleren.Omt.Express.Properties.Resources.RestartAOEMStep2;
                RestartStepThree = Dorleren.Omt.Express.Properties.Resources.RestartAOEMStep3; 
            }
            else
            {
                RestartStepOne = Dorleren.Omt.Express.Properties.Resources.RestartStep1;

                if (segment != MarketSegment.Automotive)
                {
                    RestartStepTwo = Dorleren.Omt.Express.Properties.Resources.RestartStep2;
                    RestartStepThree = Dorleren.Omt.Express.Properties.Resources.RestartStep3;

                    if (segment == MarketSegment.Watches)
                    {
                        RestartStepTwoNotePrefix = Dorleren.Omt.Express.Properties.Resources.Note;
                        RestartStepTwoNoteMessage = Dorleren.Omt.Express.Properties.Resources.RestartStep2Note;
                    }
                    else
                    {
                        RestartStepTwoNotePrefix = Dorleren.Omt.Express.Properties.Resources.Hint;
                        RestartStepTwoNoteMessage = Dorleren.Omt.Express.Properties.Resources.RestartStep2Hint;
                    }
                }
                else
                {
                    RestartStepTwo = Dorleren.Omt.Express.Properties.Resources.RestartAutomotiveStep2;
                    RestartStepThree = Dorleren.Omt.Express.Properties.Resources.RestartAutomotiveStep3;
                    RestartStepThreeNotePrefix = Dorleren.Omt.Express.Properties.Resources.Hint;
                    RestartStepThreeNoteMessage = Dorleren.Omt.Express.Properties.Resources.RestartAutomotiveStep3Hint;
                }
            }
            // Start is called last, after all the step texts and the subscription are in place.
            Start();
        }

        public void Dispose()
        {
            // Removes the device-changed handler, so late messages no longer touch the completion
            // sources.
            m_subService.UnsubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);
        }

        protected override async Task<UpdateData> OnRunAsync(CancellationToken token)
        {
            // The timer fires once after two minutes, because the infinite period turns off
            // repeating. It is disposed when the run leaves the using block, whether by returning
            // or by throwing.
            using (var timer = new Timer(i =>
            {
                AutomaticRestartTimedOut = true;
            }, null, TimeSpan.FromMinutes(2), Timeout.InfiniteTimeSpan))
            {
                // Set the previous firmware Version if device was connected
                var previousDevice = await m_deviceService.GetAttachedDeviceAsync(Device.UnitId);

                // With no device attached, the disconnect wait is skipped. m_disconnectedTcs and
                // m_previousFirmwareVersion then both stay null, and later removals are ignored.
                if (previousDevice != null)
                {
                    m_previousFirmwareVersion = previousDevice.FirmwareVersion;
                    // Created before the eject, so a removal that arrives while the eject is still
                    // awaited is not missed; removals received earlier are ignored.
                    m_disconnectedTcs = new TaskCompletionSource<bool>();
                    if (IsAutomaticRestart)
                    {
                        // The device is ejected only for automatic restart. Otherwise the removal
                        // is left to the user, following the step texts.
                        await m_deviceService.EjectAsync(Device.Device.MountPoint);
                    }

                    // Waits on the source created just above. That source also catches a removal
                    // that arrives while the eject is still being awaited.
                    await WhenDisconnectedAsync();
                }

                if(SupportsAutoOemUpdates)
                {
                    // Auto OEM devices finish only after a reinsertion whose firmware version
                    // differs from the recorded one.
                    await WhenSoftwareUpdateCompleteAsync();

                }
                else
                {
                    // On all other devices, any insertion with the same UnitId completes the wait.
                    await WhenConnectedAsync();
                }

                // An empty UpdateData is returned on every path that completes.
                return new UpdateData();
            }
        }

        /// <summary>
        /// Returns false and posts an error banner when the device cannot be found or its firmware
        /// is unchanged. For example, a recorded "5.10" with a current "5.10" gives false, and a
        /// current "5.20" gives true.
        /// </summary>
        private async Task<bool> CheckIsSoftwareUpdateCompleteAsync()
        {
            IsReadingMemoryCard = true;
            var device = await m_deviceService.GetAttachedDeviceAsync(Device.UnitId);

            // If no version was recorded (null) and the device now reports one, the two values
            // differ, so the check counts the update as complete.
            if (device == null || m_previousFirmwareVersion == device.FirmwareVersion)
            {
                IsReadingMemoryCard = false;
                var notificationMessage = Properties.Resources.RestartAOEMNotificationError;
                var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                                                                         NotificationDisplayType.Error,
                                                                         notificationMessage,
                                                                         m_pageTag,
                                                                         (NotificationLink)null);
                m_notificationManager.AddNotification(notification);
                return false;
            }
            IsReadingMemoryCard = false;
            return true;
            
        }

        private async Task WhenSoftwareUpdateCompleteAsync()
        {
            // The source is created only at this point, so insertions that arrive before the wait
            // begins are not checked.
            m_softwareUpdateCompeleteTcs = new TaskCompletionSource<bool>();
            await m_softwareUpdateCompeleteTcs.Task;
        }
        
        private async Task WhenConnectedAsync()
        {
            // Created only when the wait begins. Because of this, an insertion that arrives
            // earlier does not complete this source.
            m_connectedTcs = new TaskCompletionSource<bool>();
            await m_connectedTcs.Task;
        }

        private async Task WhenDisconnectedAsync()
        {
            // Awaits the source that OnRunAsync created before the eject. It is called only on the
            // path where that source exists.
            await m_disconnectedTcs.Task;
        }

        /// <summary>
        /// Insertions are handled before removals. A single message can therefore serve both, but
        /// removal only completes the disconnected source.
        /// </summary>
        private async Task OnDeviceChangedMessageAsync(DeviceChangedMessage message)
        {
            if (message.Inserted.Any(x => x.UnitID == Device.UnitId))
            {
                // The connected source is checked first. On the auto OEM path it stays null, so
                // the firmware check runs instead.
                if (m_connectedTcs != null)
                {
                    m_connectedTcs.TrySetResult(true);
                }
                else if(m_softwareUpdateCompeleteTcs != null)
                {
                    // Every matching insertion repeats the check. A false result leaves the source
                    // pending, so a later insertion can try again.
                    var isSoftwareUpdated = await CheckIsSoftwareUpdateCompleteAsync();
                    if (isSoftwareUpdated)
                    {
                        // TrySetResult ignores a second completion, so overlapping checks that
                        // both succeed do not throw.
                        m_softwareUpdateCompeleteTcs.TrySetResult(true);
                    }
                }
            }

            // A removal counts only once m_disconnectedTcs exists, which happens after the
            // firmware version has been recorded.
            if (message.Removed.Any(x => x.UnitID == Device.UnitId) &&
                m_disconnectedTcs != null)
            {
                m_disconnectedTcs.TrySetResult(true);
            }
        }
    }
}

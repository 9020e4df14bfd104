/*
 * Loads a device's FIT settings into an editable menu and writes changes back through the
 * operation service. Construction subscribes to repository device changes and starts an
 * asynchronous read, wrapped in a TaskAdapter for binding. A successful read builds the root menu
 * group from the device's config menu and subscribes to its save event. When the device's
 * connection state flips, the pending read is cancelled through the shared cancellation source and
 * a new one starts. Saving, from the menu or the navigate-away prompt, compares the menu's
 * settings with the last read or saved set and writes only when they differ. Dispose detaches the
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FitSettings;
using DeviceManagement.Fit;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Models;
using System.Threading;
using Dorleren.Omt.Express.Properties;
using NLog;
using FitSetting = DeviceManagement.Fit.FitSetting;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities.SettingsMenu
{
    public class ConfigureSettingsViewModel : ViewModelBase, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceRepository m_deviceRepository;
        private readonly INavigationService m_navigationService;
        private readonly IOperationService m_operationService;
        /// <summary>
        /// Builds the root menu group view model from the config menu group and the settings list
        /// read from the device.
        /// </summary>
        private readonly Func<FitMenuGroup, IEnumerable<FitSetting>, SettingsMenuGroupViewModel> m_settingsMenuFactory;
        private readonly IDeviceService m_deviceService;
        private readonly INotificationManager m_notificationManager;
        private readonly OperationProgressViewModel.Factory m_progressDialogFactory;
        private readonly NotificationBanner m_saveErrorBanner;
        private readonly NotificationBanner m_saveSuccessBanner;
        /// <summary>
        /// Replaced with the updated device when its connectivity changes, so later reads and
        /// writes target that instance.
        /// </summary>
        private IClientDevice m_device;
        private SettingsMenuGroupViewModel m_settingsMenu;
        private TaskAdapter m_readSettingsTask;
        /// <summary>
        /// Cancelled and replaced on each connectivity change. Each read keeps the token that was
        /// current when it started, so a superseded read discards its result.
        /// </summary>
        private CancellationTokenSource m_updateDataCancellationSource;
        /// <summary>
        /// Baseline of the settings last read from, or successfully written to, the device, used to
        /// detect unsaved edits. It is assigned in ConstructSettingsMenu just before a menu is set,
        /// so a menu built here always has a baseline.
        /// </summary>
        private IEnumerable<FitSetting> m_deviceSettings;

        /// <summary>
        /// Set raises PropertyChanged, so the view updates when the menu is built or cleared.
        /// </summary>
        public SettingsMenuGroupViewModel SettingsMenu { get { return m_settingsMenu; } set { Set(() => SettingsMenu, ref m_settingsMenu, value); } }

        /// <summary>
        /// Replaced through Set on each reconnect, so bindings observe the adapter of the newest
        /// read.
        /// </summary>
        public TaskAdapter ReadSettingsTask { get { return m_readSettingsTask; } }

        /// <summary>
        /// Serializes the cancel-and-restart sequence when repository notifications overlap.
        /// </summary>
        private readonly object m_deviceLock = new object();

        public ConfigureSettingsViewModel(IClientDevice device, IDeviceRepository deviceRepository, INavigationService navigationService,
            IOperationService operationService, Func<FitMenuGroup, IEnumerable<FitSetting>, SettingsMenuGroupViewModel> settingsMenuFactory,
            IDeviceService deviceService,
            INotificationManager notificationManager, OperationProgressViewModel.Factory progressDialogFactory)
        {
            // Every dependency is required; a null throws before any subscription or read begins.
            if (device == null) throw new ArgumentNullException("device");
            if (deviceRepository == null) throw new ArgumentNullException("deviceRepository");
            if (navigationService == null) throw new ArgumentNullException("navigationService");
            if (operationService == null) throw new ArgumentNullException("operationService");
            if (settingsMenuFactory == null) throw new ArgumentNullException("settingsMenuFactory");
            if (deviceService == null) throw new ArgumentNullException("deviceService");
            if (notificationManager == null) throw new ArgumentNullException("notificationManager");
            if (progressDialogFactory == null) throw new ArgumentNullException("progressDialogFactory");
            m_device = device;
            m_deviceRepository = deviceRepository;
            m_navigationService = navigationService;
            m_operationService = operationService;
            m_settingsMenuFactory = settingsMenuFactory;
            m_deviceService = deviceService;
            m_notificationManager = notificationManager;
            m_progressDialogFactory = progressDialogFactory;
            // Created before the first read so its token can be handed to ReadSettingsAsync below.
            m_updateDataCancellationSource = new CancellationTokenSource();

            // When the save fails we want to show a working status with an error icon
            m_saveErrorBanner = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Error,
                Resources.ErrorSavingChanges,
                "Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.ManageDeviceNotifications",
                null,
                NotificationPriorityLevel.Normal
            );

            // When the save succeeds we want to show a working status with a success icon
            m_saveSuccessBanner = NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Success,
                Resources.ChangesSaved,
                "Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.ManageDeviceNotifications",
                null,
                NotificationPriorityLevel.Normal
            );

            // Handle device connection state changes
            m_deviceRepository.DevicesChanged += OnDevicesChanged;

            // Runs synchronously up to the first await and does not block construction. Because
            // ReadSettingsAsync is async, its exceptions, including the rethrow after a failed
            // read, land in the wrapped task rather than escaping the constructor.
            m_readSettingsTask = new TaskAdapter(ReadSettingsAsync(m_updateDataCancellationSource.Token));
        }

        /// <summary>
        /// Unhooks the current menu's save handler and the repository handler, so neither keeps
        /// calling into this instance.
        /// </summary>
        public void Dispose()
        {
            if (m_settingsMenu != null)
            {
                m_settingsMenu.OnSave -= OnSettingsMenuSave;
            }

            // Stop handling device connection changes
            m_deviceRepository.DevicesChanged -= OnDevicesChanged;
        }

        /// <summary>
        /// Returns true to allow navigation. Navigation proceeds with no prompt when there is no
        /// menu, no settings, or no setting that differs from the baseline. Otherwise a modal asks
        /// whether to save: a true result starts the save and returns false to stay on the page,
        /// and a false result leaves without saving.
        /// </summary>
        public bool OnNavigateAway(NavigationArgs args)
        {
            if (SettingsMenu == null) return true;

            var settings = SettingsMenu.GetSettings();

            if (settings == null || !settings.Any()) return true;

            // Except returns the current settings not found in the baseline, as judged by
            // FitSetting's equality; an empty result means there is nothing to save.
            if (!settings.Except(m_deviceSettings).Any()) return true;

            var confirmModal = MessageViewModel.CreateMultiOptionMessage(
                Resources.SaveWarningTitle,
                Resources.SaveWarningBody,
                Resources.SaveChanges,
                Resources.DontSave
            );

            var result = m_navigationService.ShowModal(confirmModal, false);
            if (!result) return true;
            // The save continues asynchronously, so navigation is held here whether or not the
            // write later succeeds.
            OnSettingsMenuSave(SettingsMenu, new EventArgs());
            return false;
        }

        /// <summary>
        /// Clears the menu when the device has no manager, no supported settings, or no
        /// config-applicable menu. Otherwise it reads settings through the operation service and
        /// builds the menu. The token is only checked between steps and is not passed to the device
        /// or operation calls.
        /// </summary>
        private async Task ReadSettingsAsync(CancellationToken cancelToken)
        {
            var deviceManager = DeviceManagementInterop.GetDeviceManager(m_device.UnitId);
            if (deviceManager == null)
            {
                SettingsMenu = null;
                return;
            }

            var fitInfo = await deviceManager.GetDeviceFitInfoAsync();

            if (fitInfo == null || fitInfo.SupportedSettings.Length == 0 || fitInfo.SettingsMenu == null ||
                !fitInfo.SettingsMenu.HasApplicability(FitSettingApplicability.Config))
            {
                SettingsMenu = null;
                return;
            }

            var readRequest = new ReadFitSettingsRequest
            {
                Device = m_device.Device
            };

            // The read has two steps: starting it returns a token, and the result is awaited by
            // passing that token back.
            var operationReponse = m_operationService.StartReadFitSettings(readRequest);
            var operationRequest = new OperationRequest { Token = operationReponse.Token };
            var fitSettingsTask = m_operationService.GetReadFitSettingsResultAsync(operationRequest);

            ReadFitSettingsResponse result;
            try
            {
                result = await fitSettingsTask;
            }
            catch (Exception e)
            {
                // A read replaced by a reconnect exits silently, building no menu and showing no
                // warning.
                if (cancelToken.IsCancellationRequested) return;

                Logger.Warn(e, $"Failed to read fit settings file.");
                // Builds the menu with no settings, so its groups hold no fields, before telling
                // the user to replug the device.
                ConstructSettingsMenu(Enumerable.Empty<FitSetting>(), fitInfo);
                var warningModal = MessageViewModel.CreateSingleOptionMessage(
                    Resources.SettingsFileNotFound,
                    Resources.EditSettingsReplugDevice,
                    Resources.OkButton
                );
                m_navigationService.ShowModal(warningModal, false);

                // Rethrows so the read task faults and the TaskAdapter reports the failure.
                throw;
            }

            // An empty result is only logged; the menu is still built below, just without fields.
            if (!result.Settings.Any())
            {
                Logger.Warn("Device did not return any settings.");
            }

            // Checked after the await, so a read superseded during it does not replace the newer
            // menu.
            if (cancelToken.IsCancellationRequested) return;

            ConstructSettingsMenu(result.Settings, fitInfo);
        }

        /// <summary>
        /// Builds from the config-applicable menu only. The baseline is stored before the view
        /// model is created, so change detection compares against exactly the settings the menu
        /// started from. A missing device info or config menu clears SettingsMenu instead.
        /// </summary>
        private void ConstructSettingsMenu(IEnumerable<FitSetting> fitSettings, IDeviceFitInfo deviceFitInfo)
        {
            var rootMenuGroup = default(FitMenuGroup);
            if (deviceFitInfo != null)
                rootMenuGroup = deviceFitInfo?.SettingsMenu?.GetMenu(FitSettingApplicability.Config);
            if (rootMenuGroup != null)
            {
                m_deviceSettings = fitSettings;
                var viewModel = m_settingsMenuFactory(rootMenuGroup, fitSettings);
                viewModel.OnSave += OnSettingsMenuSave;
                SettingsMenu = viewModel;
            }
            else
            {
                SettingsMenu = null;
            }
        }

        private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            // Only refresh data if it is a connectivity change (might be due to smart sync) and not any other, e.g. name change.
            var updatedDevice = e.Find(m_device.UnitId);
            // Compares connection state under the lock, so two overlapping notifications cannot
            // both cancel and restart against the same source.
            lock (m_deviceLock)
            {
                if (updatedDevice != null && updatedDevice.IsConnected() != m_device.IsConnected())
                {
                    // Cancels the old token before replacing the source, so the superseded read
                    // sees cancellation at its next check while the new read gets a fresh token.
                    m_updateDataCancellationSource.Cancel();
                    m_updateDataCancellationSource = new CancellationTokenSource();

                    m_device = updatedDevice;
                    // Set raises PropertyChanged for ReadSettingsTask, so bindings move to the new
                    // read's adapter.
                    Set(() => ReadSettingsTask, ref m_readSettingsTask, new TaskAdapter(ReadSettingsAsync(m_updateDataCancellationSource.Token)));
                }
            }
        }

        /// <summary>
        /// Handles the menu's save event and the navigate-away prompt. It returns early, with a log
        /// entry, when there is no menu, no settings, or no difference from the baseline. Otherwise
        /// it shows a progress modal tied to the write's completion task and reports the outcome
        /// with a banner.
        /// </summary>
        private async void OnSettingsMenuSave(object sender, EventArgs e)
        {
            if (SettingsMenu == null)
            {
                Logger.Warn($"Settings menu does not exist for {m_device.UnitId}");
                return;
            }

            var settings = SettingsMenu.GetSettings();

            if (settings == null || !settings.Any())
            {
                Logger.Warn($"No settings to save for {m_device.UnitId}");
                return;
            }

            if (!settings.Except(m_deviceSettings).Any())
            {
                Logger.Info($"No settings have changed for {m_device.UnitId}");
                return;
            }

            // Dismissing both banners first means only the outcome of this save is shown.
            m_notificationManager.DismissNotification(m_saveErrorBanner);
            m_notificationManager.DismissNotification(m_saveSuccessBanner);

            var writeSettingsRequest = new WriteFitSettingsRequest
            {
                Device = m_device.Device,
                Settings = settings
            };

            var operationResponse = m_operationService.StartWriteFitSettings(writeSettingsRequest);
            // Completion is tracked by the operation token, separately from the start call.
            var completeTask = m_operationService.WhenCompleteAsync(new OperationsRequest(operationResponse.Token));

            var modal = m_progressDialogFactory(new[] { completeTask }, Resources.Saving, Resources.Save);
            // The modal's result alone decides the branch: true is treated as success, and false,
            // including closing the modal early, as failure.
            var success = m_navigationService.ShowModal(modal, false);

            if (success)
            {
                // If the write faulted, this await rethrows and the success banner and baseline
                // update are skipped.
                await completeTask;
                m_notificationManager.AddNotification(m_saveSuccessBanner);
                // The written settings become the new baseline, so saving again or leaving without
                // further edits finds no change.
                m_deviceSettings = settings;
            }
            else
            {
                Logger.Warn("Failed to write settings.");
                m_notificationManager.AddNotification(m_saveErrorBanner);

                // A write still running means the modal closed before completion, so the operation
                // is cancelled by its token.
                if (!completeTask.IsCompleted)
                {
                    Logger.Warn($"The user force-quit the modal. Cancelling save.");
                    m_operationService.CancelOperation(new OperationsRequest(operationResponse.Token));
                }
            }
        }
    }
}

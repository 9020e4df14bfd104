/*
 * Starts the new device's first sync when the step is made, and lets the user retry a failed start
 * or leave the sync for later. Each attempt wraps a new SyncAsync task in a TaskAdapter that is
 * published through SyncTask, so the view follows the latest attempt. The step completes with true
 * once the helper's start call returns, or with false from Sync Later.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.Wizard;
using NLog;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step that starts the new device's first sync. It completes with true once the sync
    /// has started; if it can't start, the user retries or syncs later (false).
    /// </summary>
    public class FirstSyncViewModel : Completable<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IClientDevice m_device;
        private readonly IClientSyncHelper m_syncHelper;
        private TaskAdapter m_syncTask;

        public string ErrorTitle => Resources.WizardFirstSyncErrorTitle;

        public string ErrorBody => Resources.WizardFirstSyncError;

        public TaskAdapter SyncTask
        {
            get { return m_syncTask; }
            private set { Set(() => SyncTask, ref m_syncTask, value); }
        }

        public IAsyncCommand RetryCommand { get; }

        public ICommand SyncLaterCommand { get; }

        public FirstSyncViewModel(IClientDevice device, IClientSyncHelper syncHelper)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_syncHelper = syncHelper ?? throw new ArgumentNullException(nameof(syncHelper));

            // Retry starts a new attempt and hands that attempt's completion back to the command.
            RetryCommand = new AsyncCommand(token => StartSync().Completion);
            SyncLaterCommand = new RelayCommand(() => OnCompleted(false));
            // The first attempt begins in the constructor, without waiting for it.
            StartSync();
        }

        private TaskAdapter StartSync()
        {
            SyncTask = new TaskAdapter(SyncAsync());
            return SyncTask;
        }

        private async Task SyncAsync()
        {
            try
            {
                await m_syncHelper.StartSyncAsync(new ClientSyncRequest { Device = m_device, IsAutomatic = false });
            }
            catch (Exception e)
            {
                Logger.Warn(e, "The first sync of device {0} did not start", m_device.UnitId);
                // Rethrown so that the attempt's task faults and the step does not complete.
                throw;
            }

            // Reached only when the start call returned without throwing.
            OnCompleted(true);
        }
    }
}

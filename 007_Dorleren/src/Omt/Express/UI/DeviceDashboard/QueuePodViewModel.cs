using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.Adapters;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Primary tile of a device's updates and sync: its manual sync sends the device what the
    /// automatic sync would (software, Connect IQ items and direct syncs), started by the user.
    /// </summary>
    public class QueuePodViewModel : ViewModelBase, IPrimaryPod
    {
        private readonly IClientDevice m_device;
        private readonly IClientSyncHelper m_syncHelper;

        public AsyncCommand ManualSyncCommand { get; }

        public QueuePodViewModel(IClientDevice device, IClientSyncHelper syncHelper)
        {
            m_device = device;
            m_syncHelper = syncHelper;
            ManualSyncCommand = new AsyncCommand(ManualSyncAsync);
        }

        public void OnAppear()
        {
        }

        private async Task ManualSyncAsync(CancellationToken token)
        {
            var syncables = await m_syncHelper.GetAutoSyncablesAsync(m_device);
            await m_syncHelper.StartSyncAsync(new ClientSyncRequest
            {
                Device = m_device,
                IsAutomatic = false,
                Software = syncables.Softwares,
                IqItems = syncables.IqItems,
                DirectSyncs = syncables.DirectSyncs,
            });
        }
    }
}

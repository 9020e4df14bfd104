using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step that names the new device; it completes once the name entry saves.
    /// </summary>
    public class NicknameViewModel : Completable<bool>, IDisposable
    {
        private readonly IClientDevice m_device;
        private readonly NicknameEntryViewModel m_nameEntryVm;

        public INameEntryViewModel NameEntryVM => m_nameEntryVm;

        public IAsyncCommand NextCommand { get; }

        public NicknameViewModel(IClientDevice device, NicknameEntryViewModel.Factory nameEntryFactory)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (nameEntryFactory == null)
            {
                throw new ArgumentNullException(nameof(nameEntryFactory));
            }

            m_device = device;
            m_nameEntryVm = nameEntryFactory(device);
            NextCommand = new AsyncCommand(SaveAsync);
        }

        public void Dispose()
        {
            m_nameEntryVm.Dispose();
        }

        private async Task SaveAsync(CancellationToken token)
        {
            if (await m_nameEntryVm.SaveNickname(isAddDeviceFlow: true) == SaveNicknameResponse.Success)
            {
                // In the add flow the entry leaves the name to the wizard: the pending device takes it before it is added.
                m_device.FriendlyName = m_nameEntryVm.Nickname;
                OnCompleted(true);
            }
        }
    }
}

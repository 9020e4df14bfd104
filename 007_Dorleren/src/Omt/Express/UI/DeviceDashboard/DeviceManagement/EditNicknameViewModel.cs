/*
 * Drives a dialog that edits a device's nickname. The entry view model, created by the factory for
 * the given device, performs the actual save, and this class only reacts to the outcome. Saving
 * runs as an async command. A validation error keeps the dialog open, a failed save posts an error
 * banner for the device and then closes, and success closes directly. Cancel goes through the base
 * dialog's cancel path.
 */
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public class EditNicknameViewModel : DialogViewModelBase
    {
        #region public properties

        public IAsyncCommand SaveCommand { get; }

        public RelayCommand CancelCommand { get; }

        public INameEntryViewModel NameEntryVM { get; }

        public string HeaderTitle => Properties.Resources.EditNickname;

        #endregion

        #region constructor

        public EditNicknameViewModel(IClientDevice device, INotificationManager notificationManager, NicknameEntryViewModel.Factory nameEntryVmFactory)
        {
            this.m_device = device ?? throw new System.ArgumentNullException(nameof(device));
            m_notificationManager = notificationManager ?? throw new System.ArgumentNullException(nameof(notificationManager));

            // The factory receives the same device this dialog was opened for, so the entry view
            // model saves against that device.
            NameEntryVM = nameEntryVmFactory(device);

            SaveCommand = new AsyncCommand(SaveNickname);

            CancelCommand = new RelayCommand(CancelDialog);
        }

        private async Task SaveNickname(CancellationToken cancelToken)
        {
            SaveNicknameResponse result = await NameEntryVM.SaveNickname();

            switch(result)
            {
                case SaveNicknameResponse.ValidationError:
                {
                    // Returning here skips CloseDialog, so the dialog stays open and the user can
                    // correct the entry.
                    return;
                }
                case SaveNicknameResponse.Error:
                {
                        // The banner is keyed to the device's UnitId, so the error shows against
                        // this device rather than globally.
                        NotificationBanner banner = NotificationBanner.CreateDeviceNotification(
                            NotificationType.WorkStatus, 
                            NotificationDisplayType.Error, 
                            Resources.ErrorSavingChanges,
                            m_device.UnitId,
                            priorityLevel: NotificationPriorityLevel.Normal);

                        m_notificationManager.AddNotification(banner);

                    break;
                }
                case SaveNicknameResponse.Success:
                {
                    break;
                }
            }

            // Reached after both Error and Success, and for any response value not listed, so the
            // dialog closes even after a failed save.
            CloseDialog();
        }
        #endregion

        #region variables

        private readonly IClientDevice m_device;
        private readonly INotificationManager m_notificationManager;

        #endregion
    }
}

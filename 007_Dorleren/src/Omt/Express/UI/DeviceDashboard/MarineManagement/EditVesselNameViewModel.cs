using System;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// ViewModel for editing the name of a marine vessel
	/// </summary>
	public class EditVesselNameViewModel : DialogViewModelBase
	{
		/// <summary>
		/// Source key of the notifications raised by this view model.
		/// </summary>
		public const string EditNotifications = "Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement.EditVesselNameViewModel";

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		private readonly INotificationManager m_notificationManager;

		/// <summary>
		/// Command to save the new vessel name.
		/// </summary>
		public IAsyncCommand SaveCommand { get; }

		/// <summary>
		/// Command to discard the new vessel name.
		/// </summary>
		public RelayCommand CancelCommand { get; }

		/// <summary>
		/// Gets the header title text.
		/// </summary>
		public string HeaderTitle => Resources.EditVesselName;

		/// <summary>
		/// Gets the nickname entry view model.
		/// </summary>
		public INameEntryViewModel NameEntryVM { get; }

		/// <summary>Initializes a new instance of the <see cref="EditVesselNameViewModel" /> class.</summary>
		public EditVesselNameViewModel(IAccount account, IAccountService accountService, INotificationManager notificationManager)
		{
			m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));

			// The entry view model is created here and never disposed by this class, so its
			// handler on ErrorValidations stays attached.
			NameEntryVM = new VesselNameEntryViewModel(account, accountService);
			SaveCommand = new AsyncCommand(SaveVesselNameAsync);
			CancelCommand = new RelayCommand(CancelDialog);
		}

		/// <summary>
		/// The cancellation token is not used; the save cannot be cancelled once it has started.
		/// </summary>
		private async Task SaveVesselNameAsync(System.Threading.CancellationToken arg)
		{
			var nicknameResponse = await NameEntryVM.SaveNickname();
			switch (nicknameResponse)
			{
				// Validation errors keep the dialog open so the user can correct the name.
				case SaveNicknameResponse.ValidationError:
					return;

				// A service failure shows an error banner under EditNotifications and then still
				// closes the dialog through the break below.
				case SaveNicknameResponse.Error:
					Logger.Error("Failed to rename vessel");
					var notification = NotificationBanner.CreateNotification(
						NotificationType.WorkStatus,
						NotificationDisplayType.Error,
						Resources.ErrorSavingChanges,
						EditNotifications);
					m_notificationManager.AddNotification(notification);
					break;
			}

			// Reached after Success and after Error, so the dialog closes in both cases.
			CloseDialog();
		}
	}
}

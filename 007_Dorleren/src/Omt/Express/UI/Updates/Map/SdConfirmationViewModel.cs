/*
 * A confirmation step that offers to install a map update from the device's SD or microSD card.
 * The constructor validates the device and update configuration, builds the confirmation text and
 * signals a pending user action on the task bar. Cancel either aborts the step or completes it
 * with SD install turned off, so other options can follow. Forward makes sure the device can
 * communicate, asks whether the card is write-locked and completes with the resulting UpdateData.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Update.Map;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
	public class SdConfirmationViewModel : Completable<UpdateData>, INavigateAware
	{
		readonly IClientDevice m_device;
		readonly IDeviceService m_deviceService;
		readonly INavigationService m_navigationService;
		readonly UpdateConfig m_config;

		/// <summary>
		/// True when every prerequisite is WirelessTransfer. The constructor rejects an empty list,
		/// so All cannot be true just because there are no prerequisites.
		/// </summary>
		readonly bool m_isOnlyPrereq;
		readonly string m_confirmationMessage;

		public string ConfirmationMessage => m_confirmationMessage;

		public string CancelButtonText
		{
			get
			{
				// A web install is checked first, so it always shows plain Cancel whatever the
				// prerequisites are.
				if (m_config.IsWebInstall)
				{
					return Properties.Resources.Cancel;
				}

				if (m_isOnlyPrereq)
				{
					return Properties.Resources.CancelUpdate;
				}
				else
				{
					return Properties.Resources.SeeOtherOptions;
				}
			}
		}

		public ICommand CancelCommand { get; }

		public IAsyncCommand ForwardCommand { get; }

		public bool CanGoBack => false;
		public bool CanGoBackToRoot => true;

		public string SDCardLockedMessage
		{
			get
			{
				// Any expansion type other than microSD gets the generic SD card wording.
				var sdType =
					// ReSharper disable once PossibleNullReferenceException - We do a NULL check in the constructor
					m_device.Device.ExpansionType == Networking.Omt.Dto.UnitService.ExpansionType.microSD
						? Resources.TheMicroSDCardCap
						: Resources.TheSDCardCap;


				return string.Format(Resources.SDErrorCardLockedMessage, sdType);
			}
		}

		/// <summary>
		/// The accessors are empty, so handlers are never stored and this event is never raised.
		/// </summary>
		public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Instantiates a new instance of <see cref="SdConfirmationViewModel"/>.
		/// </summary>
		/// <param name="device">The device to use. </param>
		/// <param name="deviceService">The device service to use.</param>
		/// <param name="navService">The navigation service to use.</param>
		/// <param name="taskBarInfo">The task bar info service to use.</param>
		/// <param name="config">The update configuration to use.</param>
		public SdConfirmationViewModel(IClientDevice device, IDeviceService deviceService, INavigationService navService, ITaskBarInfo taskBarInfo, UpdateConfig config)
		{
			if (device == null)
			{
				throw new ArgumentNullException(nameof(device));
			}

			if (device.Device == null)
			{
				throw new ArgumentException("Device must have details");
			}

			if (config == null)
			{
				throw new ArgumentNullException(nameof(config));
			}

			if (config.Prerequisites == null || !config.Prerequisites.Any())
			{
				throw new ArgumentException("Config must have prerequisites.");
			}

			if (config.Updates == null || !config.Updates.Any())
			{
				throw new ArgumentException("There must be an update.");
			}

			// Only the first update is used. If it is not an IDeviceMapUpdate, the cast gives null
			// and the constructor throws.
			var mapUpdate = config.Updates.FirstOrDefault() as IDeviceMapUpdate;

			if (mapUpdate == null || !mapUpdate.AllContent.Any())
			{
				throw new ArgumentException("The update must exist with content.");
			}

			if (navService == null)
			{
				throw new ArgumentNullException(nameof(navService));
			}

			if (deviceService == null)
			{
				throw new ArgumentNullException(nameof(deviceService));
			}

			if (taskBarInfo == null)
			{
				throw new ArgumentNullException(nameof(taskBarInfo));
			}

			m_device = device;
			m_deviceService = deviceService;
			m_navigationService = navService;
			m_config = config;

			var prereq = m_config.Prerequisites.FirstOrDefault(x => x.PrerequisiteType == PrerequisiteType.WirelessTransfer);

			// If only prereq is the wireless transfer, then only allow SD, don't offer other
			// options. Otherwise, offer message that if SD isn't available they have other
			// options.
			m_isOnlyPrereq = m_config.Prerequisites.All(x => x.PrerequisiteType == PrerequisiteType.WirelessTransfer);
			// CreateMessage reads m_device and m_config, so it must run after those fields are
			// assigned.
			m_confirmationMessage = CreateMessage(mapUpdate, prereq);

			CancelCommand = new RelayCommand(OnCancel);
			ForwardCommand = new AsyncCommand(OnForward);
			taskBarInfo.ShowPendingUserAction();
		}

		public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args) => true;

		void OnCancel()
		{
			// A web install, or a case where wireless transfer is the only prerequisite, has no
			// alternative path, so cancel aborts. Otherwise it completes with AllowSdInstall false
			// and the prerequisites, so they can be offered instead.
			if (m_isOnlyPrereq || m_config.IsWebInstall)
			{
				OnAborted();
				return;
			}

			var updateData = new UpdateData();
			updateData.AllowSdInstall = false;
			updateData.Prerequisites = m_config.Prerequisites;

			OnCompleted(updateData);
		}

		async Task OnForward(CancellationToken token)
		{
			if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
			{
				// If the user dismisses the not-connected modal, the step neither completes nor
				// aborts and stays on this screen.
				if (!m_navigationService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic))
				{
					return; // they cancelled the not connected screen
				}
			}

			// The lock query runs only after communication is ready or the user has continued past
			// the modal.
			var sdLocked = await m_deviceService.IsSDCardLockedAsync(m_device.Device);

			var updateData = new UpdateData();
			// For example, a locked card gives AllowSdInstall false and IsSdLocked true. An
			// unlocked card gives the reverse.
			updateData.AllowSdInstall = !sdLocked;
			updateData.IsSdLocked = sdLocked;
			updateData.IsSdOnlyOption = m_config.IsOnlyOption;
			updateData.Prerequisites = m_config.Prerequisites;

			OnCompleted(updateData);
		}

		string CreateMessage(IDeviceMapUpdate mapUpdate, Prerequisite prereq)
		{
			var card = m_device.Device.ExpansionType == Networking.Omt.Dto.UnitService.ExpansionType.microSD
				? Resources.AMicroSDCard
				: Resources.AnSDCard;

			var cardLink = m_device.Device.ExpansionType == Networking.Omt.Dto.UnitService.ExpansionType.microSD
				? Resources.TheMicroSDCard
				: Resources.TheSDCard;

			var partNumber = m_config.PartNumber;

			// The content whose part number matches the configured one is preferred, then the
			// recommended item, then the first. First() cannot fail here, because the constructor
			// rejects empty content.
			var selectedItem = mapUpdate.AllContent.FirstOrDefault(x => x.PartNumber.Equals(partNumber)) ?? mapUpdate.AllContent.FirstOrDefault(x => x.IsRecommended) ?? mapUpdate.AllContent.First();
			var contentName = selectedItem.DisplayName;

			// The resource string receives, in order, the card phrase, the device model, the
			// content name and the card-link phrase.
			return string.Format(
				Resources.SDDetectedMessage,
				card,
				m_device.Model,
				contentName,
				cardLink);
		}
	}
}

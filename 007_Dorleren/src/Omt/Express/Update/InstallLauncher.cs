/*
 * Starts installing downloadable content for a device from an update group and optional manifest
 * details. StartDlcInstallAsync checks that the device can communicate, moves to its dashboard and
 * requires acceptance of new EULAs. It then either routes large third-party content to the web
 * install wizard, or sends an install request to the DLC service and hands the pending completion
 * task to an operation info object. StartWebInstallAsync validates the manifest before reusing
 * that path.
 */
namespace Dorleren.Omt.Express.Update
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Autofac.Features.OwnedInstances;
	using Dorleren.Omt.Device.DataTypes;
	using Dorleren.Omt.Express.Models;
	using Dorleren.Omt.Express.Repositories;
	using Dorleren.Omt.Express.UI.Navigation;
	using Dorleren.Omt.Express.UI.Updates;
	using Dorleren.Omt.Express.UI.Updates.Map;
	using Dorleren.Omt.Express.UI.Updates.WebInstall;
	using Dorleren.Omt.Service.Device;
	using Dorleren.Omt.Service.Dlc;
	using Dorleren.Omt.Service.Dlc.SafetyCamera;
	using Dorleren.Omt.Service.Operation;
	using Dorleren.Omt.Service.Shared.Locale;
	using NLog;

	public class InstallLauncher : IInstallLauncher
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private readonly INavigationService m_navigationService;
		private readonly IDlcService m_dlcService;
		private readonly IEulaServiceAgent m_eulaService;
		private readonly IDeviceService m_deviceService;
		private readonly Func<IDeviceInfo, NotConnectedViewModel> m_notConnectedFactory;
		private readonly Func<WebInstallWizardRequest, Owned<WebInstallIntroViewModel>> m_updateIntroFactory;
		private readonly Func<IClientDevice, DlcOperationInfo> m_dlcInfoFactory;

		/// <summary>
		/// Every dependency is required; passing null for any of them throws ArgumentNullException.
		/// </summary>
		public InstallLauncher(
			INavigationService navigationService, IDlcService dlcService, IEulaServiceAgent eulaService, IDeviceService deviceService,
			Func<IDeviceInfo, NotConnectedViewModel> notConnectedFactory,
			Func<WebInstallWizardRequest, Owned<WebInstallIntroViewModel>> updateIntroFactory,
			Func<IClientDevice, DlcOperationInfo> dlcInfoFactory)
		{
			if (navigationService == null)
			{
				throw new ArgumentNullException(nameof(navigationService));
			}

			if (dlcService == null)
			{
				throw new ArgumentNullException(nameof(dlcService));
			}

			if (notConnectedFactory == null)
			{
				throw new ArgumentNullException(nameof(notConnectedFactory));
			}

			if (updateIntroFactory == null)
			{
				throw new ArgumentNullException(nameof(updateIntroFactory));
			}

			if (dlcInfoFactory == null)
			{
				throw new ArgumentNullException(nameof(dlcInfoFactory));
			}

			if (eulaService == null)
			{
				throw new ArgumentNullException(nameof(eulaService));
			}

			if (deviceService == null)
			{
				throw new ArgumentNullException(nameof(deviceService));
			}

			m_navigationService = navigationService;
			m_dlcService = dlcService;
			m_notConnectedFactory = notConnectedFactory;
			m_updateIntroFactory = updateIntroFactory;
			m_dlcInfoFactory = dlcInfoFactory;
			m_eulaService = eulaService;
			m_deviceService = deviceService;
		}

		public async Task<bool> StartDlcInstallAsync(IClientDevice device, UpdateGroup updateGroup, MapUpdateManifestDetails manifestDetails)
		{
			if (updateGroup == null)
			{
				return false;
			}

			NotConnectedViewModel notConnectedVm = m_notConnectedFactory(device.Device);

			// The modal is shown only when the device isn't ready; the install continues if the
			// modal returns true and stops with false otherwise.
			if (!await device.IsCommunicationReadyAsync(m_deviceService) && !m_navigationService.ShowModal(notConnectedVm))
			{
				return false;
			}

			// Navigate to dashboard as update wizards don't have a parent device
			m_navigationService.NavigateToDashboard(device);

			// Declining new EULAs returns false after the dashboard navigation has already
			// happened.
			if (!m_eulaService.AcceptNewEulas(updateGroup))
			{
				return false;
			}

			// Region updates from every safety camera update, and downloadables from every DLC
			// update, are flattened into single lists.
			List<SafetyCameraRegion> regionsToInstall = updateGroup.SafetyCameraUpdates
				.SelectMany(x => x.RegionUpdates)
				.ToList();

			List<ThirdPartyDlcContent> thirdPartyContent = updateGroup.DlcUpdates
				.SelectMany(x => x.Downloadables)
				.ToList();

			// If the endpoint is null, blank or not an absolute URI, TryCreate fails and the
			// endpoint stays null, so later requests carry null.
			Uri.TryCreate(manifestDetails?.ActivationEndpoint, UriKind.Absolute, out Uri webInstallActivationEndpoint);

			// A null size counts as 0; for example, items sized 20,000,000 and 7,000,000 sum to
			// 27,000,000, which reaches the threshold and leads to the web install wizard instead
			// of an on-device install.
			if (thirdPartyContent.Any() && thirdPartyContent.Sum(x => x.Size ?? 0) >= 26214400L)
			{
				// Our manifest size is too big for the device to handle. Recommend web install
				string updateName = manifestDetails?.UpdateName;
				WebInstallWizardRequest request = new WebInstallWizardRequest(
					device, updateGroup, webInstallActivationEndpoint, updateName, manifestDetails);

				// Navigate current dashboard to the intro page
				m_navigationService.NavigateToDashboard(device, NavigationArgs.NoAnimate);
				// This branch returns true without starting any DLC operation; the wizard takes
				// over from here.
				m_navigationService.Navigate(m_updateIntroFactory(request));
				return true;
			}
			else if (thirdPartyContent.Any() || regionsToInstall.Any())
			{
				var request = new InstallDlcRequest
				{
					Device = device.Device,
					SafetyCameraRegions = regionsToInstall,
					AllowInternal = true,
					Locale = LocaleHelper.GetDorlerenLocale()
				};

				// The third-party group is attached only when there is third-party content, so a
				// request with only regions leaves it unset.
				if (thirdPartyContent.Any())
				{
					request.ThirdPartyDlc = new InstallDlcRequest.ThirdPartyDlcGroup
					{
						Content = thirdPartyContent.ToList(),
						ActivationUrl = webInstallActivationEndpoint,
						ActivationToken = manifestDetails?.ActivationToken
					};
				}

				StartOperationResponse response = m_dlcService.StartDlcInstall(request);

				// The completion task is not awaited here; it is passed to the operation info so
				// progress is tracked after this method returns.
				Task task = m_dlcService.WhenCompleteAsync(new OperationsRequest
				{
					Tokens = new List<OperationToken> { response.Token }
				});

				DlcOperationInfo info = m_dlcInfoFactory(device);
				info.Update(task, response.Token, updateGroup, manifestDetails, device);
				
				return true;
			}

			// Reached when both lists are empty.
			return false;
		}

		public async Task StartWebInstallAsync(IClientDevice device, UpdateGroup updateGroup, MapUpdateManifestDetails manifestDetails)
		{
			if (device == null)
			{
				throw new ArgumentNullException(nameof(device));
			}

			if (updateGroup == null)
			{
				throw new ArgumentNullException(nameof(updateGroup));
			}

			if (manifestDetails == null)
			{
				throw new ArgumentNullException(nameof(manifestDetails));
			}

			// Both a non-blank DLC endpoint and at least one DLC or safety camera update are
			// required; otherwise the manifest is rejected with an exception.
			bool hasDlcEndpoint = !string.IsNullOrWhiteSpace(manifestDetails.DlcEndpoint);
			bool hasUpdatesToInstall = updateGroup.DlcUpdates.Any() || updateGroup.SafetyCameraUpdates.Any();

			if (hasDlcEndpoint && hasUpdatesToInstall)
			{
				await this.StartDlcInstallAsync(device, updateGroup, manifestDetails);
			}
			else
			{
				throw new InvalidManifestException("No web installations were found in the manifest file");
			}
		}
	}
}

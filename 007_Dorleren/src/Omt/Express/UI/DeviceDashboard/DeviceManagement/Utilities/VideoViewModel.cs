/*
 * Backs the video section of device management. It gives the player name, a description built from
 * a resource format string, and whether the device has an integrated dash cam, plus a command that
 * launches the player through the link process.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
	public class VideoViewModel : ViewModelBase
	{
		private readonly IClientDevice m_device;
		private readonly ILinkProcess m_linkProcess;

		public string DashCamPlayerName => "Dash Cam Player";

		/// <summary>
		/// Rebuilt on each read, with DashCamPlayerName passed to string.Format and VideoBody as
		/// the format.
		/// </summary>
		public string Description => string.Format(Resources.VideoBody, DashCamPlayerName);

		/// <summary>
		/// Read from the device's capabilities on every access.
		/// </summary>
		public bool DeviceHasIntegratedDashCam => m_device.Capabilities.HasIntegratedDashCam;

		public ICommand LaunchDorlerenDashCamPlayerCommand { get; }

		public VideoViewModel(IClientDevice device, ILinkProcess linkProcess)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}

			if (linkProcess == null)
			{
				throw new ArgumentNullException("linkProcess");
			}

			m_device = device;
			m_linkProcess = linkProcess;

			LaunchDorlerenDashCamPlayerCommand = new RelayCommand(() => { m_linkProcess.TryLaunchDorlerenDashCam(); });
		}
	}
}

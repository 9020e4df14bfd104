/*
 * Registers one shared telemetry client in an Autofac container, built from the Express component
 * name and version, the primary screen size, the current culture, a new session GUID and the
 * installation GUID from the configuration service.
 */
using Autofac;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Util;

namespace Dorleren.Omt.Express.Analytics
{
	public class TelemetryModule : Module
	{
		private readonly IConfigurationService m_configurationService;

		/// <summary>
		/// A null service throws at construction, not later when the client is first resolved.
		/// </summary>
		public TelemetryModule(IConfigurationService configurationService)
		{
			if (configurationService == null)
			{
				throw new ArgumentNullException("configurationService");
			}
			m_configurationService = configurationService;
		}

		protected override void Load(ContainerBuilder builder)
		{
			builder.Register(x =>
				{
					// Both sizes stay 0 when there is no primary screen.
					int width = 0, height = 0;
					if (Screen.PrimaryScreen != null)
					{
						Rectangle bounds = Screen.PrimaryScreen.Bounds;
						width = bounds.Width;
						height = Screen.PrimaryScreen.Bounds.Height;
					}

					var telemetryConfiguration = new TelemetryConfiguration
					{
						ComponentName = "Express",
						ComponentVersion = AssemblyUtil.Version,
						InstrumentationKey = "YOUR_INSTRUMENTATION_KEY",
						Language = CultureInfo.CurrentCulture.Name,
						SessionId = Guid.NewGuid().ToString(),
						ScreenWidth = width,
						ScreenHeight = height,
						UserId = m_configurationService.GetServiceInfo().InstallationGuid.ToString(),
						IsDebug = false
					};
					// SingleInstance runs this lambda once per container, on first resolve, so the
					// session id and screen size are captured then. AsImplementedInterfaces
					// exposes the client only through its interfaces.
					return new TelemetryClient(telemetryConfiguration);
				}).AsImplementedInterfaces().SingleInstance();
		}
	}
}

/*
 * Reads and writes one boolean, the autoUpdate entry of the device's connect-iq setting on the
 * device service, over HTTP with OAuth. The constructor starts LoadAsync at once and exposes it as
 * LoadingTask. Loading writes the field directly so that it does not trigger a save. Setting
 * IsAutoUpdateEnabled to a new value starts SaveAsync, which PUTs a one-key object. Both methods
 * skip the network when the device has no OAuth data, and they log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Util.Net.OAuth;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// The device's automatic Connect IQ app update setting, as the device service stores it: the
    /// same "autoUpdate" value that sync reads before it looks for app updates.
    /// </summary>
    public class AutoAppUpdateViewModel : ViewModelBase
    {
        private const string SettingUriTemplate = "device-service/deviceservice/device-info/{0}/setting/connect-iq";
        private const string AutoUpdateKey = "autoUpdate";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IClientDevice m_device;
        private readonly HttpMessageHandler m_httpHandler;
        private bool m_isAutoUpdateEnabled;

        public AutoAppUpdateViewModel(IClientDevice device, HttpMessageHandler httpHandler)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_httpHandler = httpHandler ?? throw new ArgumentNullException(nameof(httpHandler));
            // The load starts during construction, and LoadingTask wraps that running task for the
            // view.
            LoadingTask = new TaskAdapter(LoadAsync());
        }

        public TaskAdapter LoadingTask { get; }

        /// <summary>
        /// Setting it stores the new value on the device service.
        /// </summary>
        public bool IsAutoUpdateEnabled
        {
            get { return m_isAutoUpdateEnabled; }
            set
            {
                // Set returns true only when the value changed, so assigning the same value sends
                // no request. The save is not awaited, and SaveAsync logs its own failures. The
                // local value stays as set even if the PUT fails.
                if (Set(() => IsAutoUpdateEnabled, ref m_isAutoUpdateEnabled, value))
                {
                    _ = SaveAsync(value);
                }
            }
        }

        private async Task LoadAsync()
        {
            // Without an OAuth token the device has no account to hold the setting; it stays off.
            if (m_device.Settings.OAuthData == null)
            {
                // Returning here leaves the flag at its default of false.
                return;
            }

            try
            {
                var response = await CreateClient().GetAsync(SettingUri);
                response.EnsureSuccessStatusCode();
                // A body of {"autoUpdate":true} gives true. A missing key or a null value leaves
                // enabled null, which reads as off.
                var values = JsonConvert.DeserializeObject<Dictionary<string, bool?>>(await response.Content.ReadAsStringAsync());
                values.TryGetValue(AutoUpdateKey, out bool? enabled);
                // The field is written and the change raised by hand, bypassing the setter, so the
                // loaded value is not saved straight back.
                m_isAutoUpdateEnabled = enabled ?? false;
                RaisePropertyChanged(() => IsAutoUpdateEnabled);
            }
            catch (Exception e)
            {
                // A failed load leaves the flag as it was, and LoadAsync still completes without
                // an exception.
                Logger.Warn(e, "Unable to get auto app update setting for device.");
            }
        }

        private async Task SaveAsync(bool enabled)
        {
            if (m_device.Settings.OAuthData == null)
            {
                // With no OAuth data the change stays local only.
                return;
            }

            try
            {
                // Enabling produces the body {"autoUpdate":true}.
                var body = JsonConvert.SerializeObject(new Dictionary<string, bool> { { AutoUpdateKey, enabled } });
                var response = await CreateClient().PutAsync(SettingUri, new StringContent(body, Encoding.UTF8, "application/json"));
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Unable to set auto app update setting for device.");
            }
        }

        /// <summary>
        /// The unit id fills {0}, so unit 42 gives .../device-info/42/setting/connect-iq. That
        /// relative path is resolved against the sync base URL under the usual Uri rules, where a
        /// base without a trailing slash loses its last path segment.
        /// </summary>
        private Uri SettingUri => new Uri(new Uri(Overrides.SyncBaseUrl), string.Format(SettingUriTemplate, m_device.UnitId));

        /// <summary>
        /// Each call builds a new client over the device's current OAuth data. Passing false keeps
        /// the client from disposing the injected handler it shares with other calls.
        /// </summary>
        private HttpClient CreateClient() => new HttpClient(new OAuthHandler(m_device.Settings.OAuthData, m_httpHandler), false);
    }
}

/*
 * Posts Connect IQ app settings to the store and hands back the raw answer. Unlike the Connect
 * clients, it takes no unit and no sign-in provider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;

namespace Networking.ConnectIqStore
{
    /// <summary>
    /// The settings pages of Connect IQ apps from the app store (LegacyOverrides.ConnectIqStoreBaseUrl);
    /// the caller reads the answer's bytes, page and cookies.
    /// </summary>
    public interface IAppSettingsService
    {
        Task<RestResponse> GetSavedAppSettings(string locale, Guid appId, uint version, string partNumber, string settingsJson);

        Task<RestResponse> GetPersistedAppSettingsHtml(string locale, Guid appId, uint version, string partNumber, Dictionary<object, object> values);
    }

    public class AppSettingsService : ServiceClient, IAppSettingsService
    {
        public AppSettingsService(ClientInfo clientInfo)
            : base(LegacyOverrides.ConnectIqStoreBaseUrl, clientInfo)
        {
        }

        /// <summary>
        /// The settings JSON string is sent as the body as given, with locale and partNumber as
        /// extra name/value pairs.
        /// </summary>
        public Task<RestResponse> GetSavedAppSettings(string locale, Guid appId, uint version, string partNumber, string settingsJson) =>
            SendAsync(Method.Post, $"api/appSettings/{appId}/versions/{version}/settingsFile", settingsJson, new (string, object)[] { ("locale", locale), ("partNumber", partNumber) });

        /// <summary>
        /// The values are serialized with Json.NET first, so non-string keys are written in their
        /// string form, and both methods send a JSON string body.
        /// </summary>
        public Task<RestResponse> GetPersistedAppSettingsHtml(string locale, Guid appId, uint version, string partNumber, Dictionary<object, object> values) =>
            SendAsync(Method.Post, $"api/appSettings/{appId}/versions/{version}/settingsPage", JsonConvert.SerializeObject(values), new (string, object)[] { ("locale", locale), ("partNumber", partNumber) });
    }
}

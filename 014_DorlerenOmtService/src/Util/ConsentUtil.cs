using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Util.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NLog;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// The response object after querying for a consent object.
    /// </summary>
    public class ConsentResponse
    {
        /// <summary>
        /// The unique ID of the dorleren device this response relates to.
        /// </summary>
        public long UnitId { get; set; }

        /// <summary>
        /// A guid string unique to the user's client computer.
        /// </summary>
        public string ClientGuid { get; set; }

        /// <summary>
        /// The type of consent this response relates to.
        /// </summary>
        public ConsentType ConsentTypeId { get; set; }

        /// <summary>
        /// The given state of the given consent type.
        /// </summary>
        public ConsentState State { get; set; }

        /// <summary>
        /// The title of the given consent type.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Verbose description of the consent type.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The server version this consent type applies to.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The locale the consent type to which this response applies.
        /// </summary>
        public string LocaleCode { get; set; }
    }

    /// <summary>
    /// Responsible for generating various requests necessary for updating, and making requests for, upload consent requests.
    /// </summary>
    public class ConsentUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly HttpMessageHandler m_httpHandler;
        /// <summary>
        /// Static, so all instances and the static GetClientIdAsync share one id per process. It
        /// stays null until the first call.
        /// </summary>
        private static string m_cachedClientId;

        public ConsentUtil(HttpMessageHandler httpHandler)
        {
            // Each request builds its own HttpClient over this single handler, so the handler is
            // reused across calls.
            m_httpHandler = httpHandler ?? throw new ArgumentNullException("httpHandler");
        }

        /// <summary>
        /// Update Consent for the Given Consent Type based on underlying device.  Looks up consent type by using UnitId for device.
        /// </summary>
        /// <param name="unitId">The Dorleren UnitId of the device on which to update consent.</param>
        /// <param name="giveConsent">True if updating consent to granted, otherwise consent is updated to revoked.</param>
        /// <param name="consentType">Values from serialized API response within consent entity specifying the state of consent in a given locale.</param>
        /// <param name="version">Values from serialized API response within consent entity specifying the state of consent in a given locale.</param>
        /// <param name="localeCode">Values from serialized API response within consent entity specifying the state of consent in a given locale.</param>
        /// <returns>True if server communication was successful and the State of the consent field now reflects the state given in this function. Otherwise false.</returns>
        public async Task<bool> UpdateConsentAsync(
            uint unitId,
            bool giveConsent,
            ConsentType consentType,
            string version,
            string localeCode)
        {
            // Every failure, including a non-success status, becomes false. Callers cannot tell a
            // network error from a server rejection.
            try
            {
                // EnumMember.Value gives the wire name, e.g. OmtAutomotiveGeneral becomes
                // "OMT_AUTOMOTIVE_GENERAL". A member without the attribute gives null here, the
                // .Value access throws, and the method returns false.
                var consentTypeString = GetAttributeOfType<EnumMemberAttribute>(consentType).Value;
                var uriPath =
                    $"/api/upload-consent/units/{unitId}/consents/{consentTypeString}/versions/{version}/state";
                var uri = new Uri(new Uri(Overrides.OmtBaseUrl), uriPath);

                // Build our HTTPClient
                var httpClient = new HttpClient(m_httpHandler);

                // Get the client's unique Id.
                var clientId = await GetClientIdAsync();

                // Ensure we got a valid client id.
                if (clientId.IsNullOrWhitespace())
                {
                    // Thrown only to reach the catch below, so a missing id becomes a false
                    // return.
                    throw new Exception("Unable to retrieve client Id from local user data.");
                }

                // Populate our json fields (state only) so we can updating the user's consent.
                dynamic jsonBody = new Newtonsoft.Json.Linq.JObject();
                // Only GRANTED or REVOKED is ever sent. EXPIRED and UNKNOWN appear only in
                // responses.
                jsonBody.State =
                    giveConsent
                        ? GetAttributeOfType<EnumMemberAttribute>(ConsentState.Granted).Value
                        : GetAttributeOfType<EnumMemberAttribute>(ConsentState.Revoked).Value;
                jsonBody.LocaleCode = localeCode;

                // Serialize the object.
                string serializedObject = JsonConvert.SerializeObject(jsonBody);

                // Create a request to place our updated consent object on the server.
                var request = new HttpRequestMessage(HttpMethod.Put, uri);

                // Populate the body field with the serialized json.
                request.Content = new StringContent(serializedObject);
                // StringContent defaults to text/plain, so the type is replaced. The body remains
                // UTF-8.
                request.Content.Headers.ContentType = new MediaTypeHeaderValue(@"application/json");

                // Populate the header to indicate we're accepting json.
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(@"application/json"));

                // Populate our locale accept language.
                request.Headers.Add("Accept-Language", LocaleHelper.GetDorlerenLocale());

                // Populate our client id
                request.Headers.Add(@"Dorleren-Client-Guid", clientId);

                // Send an upload consent update request.
                HttpResponseMessage response = await httpClient.SendAsync(request);

                // Ensure we were successful.  If we got an error, we will log it.
                response.EnsureSuccessStatusCode();

                return true;
            }
            // Catch everything and return a falsy value.
            catch (Exception ex)
            {
                Logger.Error("Unable to update consent.", ex);

                // Something failed, so update the client to consent false.
                return false;
            }
        }

        /// <summary>
        /// Gets all consent types for the unit.
        /// </summary>
        /// <param name="unitId">The dorleren unit id on which to query consent.</param>
        /// <returns>A List of <see cref="ConsentResponse"/> objects if the transaction went well.
        /// Otherwise null is returned.
        /// </returns>
        public async Task<List<ConsentResponse>> GetAllConsentsAsync(uint unitId)
        {
            try
            {
                var uriPath = $"/api/upload-consent/units/{unitId}/consents";
                var uri = new Uri(new Uri(Overrides.OmtBaseUrl), uriPath);

                // Build our HTTPClient
                var httpClient = new HttpClient(m_httpHandler);

                // Get the client's unique Id.
                var clientId = await GetClientIdAsync();

                // Ensure we got a valid client id.
                if (clientId.IsNullOrWhitespace())
                {
                    throw new Exception("Unable to retrieve client Id from local user data.");
                }

                // Create a request to query the consent objects from the server.
                var request = new HttpRequestMessage(HttpMethod.Get, uri);

                // Populate the header to indicate we're accepting json.
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(@"application/json"));

                // Populate our unique client id
                request.Headers.Add(@"Dorleren-Client-Guid", clientId);

                // Populate our locale accept language.
                request.Headers.Add("Accept-Language", LocaleHelper.GetDorlerenLocale());

                // Send an upload consent query request.
                HttpResponseMessage response = await httpClient.SendAsync(request);

                // Ensure we were successful.  If we got an error, we will log it.
                response.EnsureSuccessStatusCode();

                // Let's try and deserialize the content result
                List<ConsentResponse> responseObj =
                    JsonConvert.DeserializeObject<List<ConsentResponse>>(await response.Content.ReadAsStringAsync());

                // StringEnumConverter reads the EnumMember names, so one unknown consent type or
                // state string in the response fails the whole list and returns null.
                return responseObj;
            }
            // Catch everything and log whatever went wrong and return null
            catch (Exception ex)
            {
                Logger.Error("Unable to retrieve consent.", ex);

                // Null means failure. A successful call with no consents returns an empty list.
                return null;
            }
        }

        /// <summary>
        /// Get Consent of the Given Consent Type based on underlying device.  Looks up consent type by using UnitId for device.
        /// </summary>
        /// <param name="unitId">The unitId for the dorleren device supporting upload consent.</param>
        /// <param name="consentType">The given consent type to querry consent for.</param>
        /// <returns>A ConsentResponse object if the transaction went well.
        /// Otherwise null is returned.</returns>
        public async Task<ConsentResponse> GetConsentAsync(uint unitId, ConsentType consentType)
        {
            var allResponses = await GetAllConsentsAsync(unitId);
            // Null here covers both a failed request and a type the server did not list. If the
            // type appears more than once, the first entry wins.
            return allResponses?.FirstOrDefault(x => x.ConsentTypeId == consentType);
        }

        /// <summary>
        /// This will get and retrieve our applications mapped guid.  If no guid exists, we will create one to store in our application directory
        /// </summary>
        /// <returns>The client id of this installation.</returns>
        public static async Task<string> GetClientIdAsync()
        {
            // Check to see if our cached guid exists.  If it does, return it.
            if (!m_cachedClientId.IsNullOrWhitespace())
            {
                return m_cachedClientId;
            }

            // Retrieve the program data directory where we will map the file to the user
            var dorlerenLocalDirectory = PathUtil.SafeCombine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Dorleren");

            // CommonApplicationData is machine-wide, so every user on the machine shares one
            // client id.
            var fullClientIdPath = PathUtil.SafeCombine(dorlerenLocalDirectory, "InstallationClientId");

            // Check to see if our client has an Id already
            var savedClientId = string.Empty;
            // A missing file leaves the saved id empty, so a new id is created.
            if (File.Exists(fullClientIdPath))
            {
                using (StreamReader reader = File.OpenText(fullClientIdPath))
                {
                    var base64Guid = await reader.ReadToEndAsync();

                    // If we failed, the saved id stays empty and a new one is created below.
                    try
                    {
                        // Reads back the form written below: base64 of the 16-byte Guid array, a
                        // 24-character string ending in "==". Guid(byte[]) throws unless the
                        // decoded data is exactly 16 bytes, so any other content leaves the saved
                        // id empty.
                        Guid result = new Guid(Convert.FromBase64String(base64Guid));
                        savedClientId = result.ToString();
                    }
                    catch
                    {
                    }
                }
            }

            // Check to see if our guid is empty.  Create a new one if it is.
            if (!savedClientId.IsNullOrWhitespace())
            {
                m_cachedClientId = savedClientId;
            }
            else
            {
                // If the parent directory doesn't exist, create it.  It probably doesn't
                if (!Directory.Exists(dorlerenLocalDirectory))
                {
                    Directory.CreateDirectory(dorlerenLocalDirectory);
                }

                // Save the guid to our installation Id file.
                var guid = Guid.NewGuid();
                m_cachedClientId = guid.ToString();

                // CreateText overwrites the file, which also replaces a file that could not be
                // parsed above.
                using (StreamWriter writer = File.CreateText(fullClientIdPath))
                {
                    // Stored as base64 of ToByteArray, which matches the Guid(byte[]) read above.
                    // Changing either the write or the read alone makes every existing file
                    // unreadable, so a new id would be created.
                    await writer.WriteAsync(Convert.ToBase64String(guid.ToByteArray()));
                }
            }

            return m_cachedClientId;
        }

        /// <summary>
        /// Gets the attribute from the given enum type.
        /// </summary>
        /// <typeparam name="T">The type of attribute to retrieve.</typeparam>
        /// <param name="enumVal">The enum object to get the attribute for.</param>
        /// <returns>An attribute of the given type. Otherwise null.</returns>
        private static T GetAttributeOfType<T>(Enum enumVal) where T : System.Attribute
        {
            var type = enumVal.GetType();
            // An undefined enum value has ToString like "5", so GetMember finds nothing and the
            // [0] index below throws.
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }
    }

    /// <summary>
    /// The available types of upload consents that can be given/revoked.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsentType
    {
        /// <summary>
        /// This name becomes a URL path segment when consent is updated.
        /// </summary>
        [EnumMember(Value = "OMT_AUTOMOTIVE_GENERAL")] OmtAutomotiveGeneral,
    }
}

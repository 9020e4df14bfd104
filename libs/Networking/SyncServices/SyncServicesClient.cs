/*
 * Uploads files and downloads queued files against the sync base URL for one unit, taking that
 * unit's tokens from the auth data provider. UploadItemAsync posts one file as multipart form data
 * and turns the answer's headers and JSON body into an UploadResponse. GetSyncRestClient hands out
 * a client with the Connect token fixed as a default header. DownloadFileAsync returns the raw
 * response without checking its status.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Networking.SyncServices.Dto;
using Newtonsoft.Json;
using RestSharp;

namespace Networking.SyncServices
{
    /// <summary>
    /// Sends a unit's files to the upload locations that its upload settings name.
    /// </summary>
    public interface ISyncUploadService
    {
        Task<UploadResponse> UploadItemAsync(AuthType authType, UploadType uploadType, Uri uri, byte[] data, bool isLast);

        /// <summary>
        /// A client of the sync service that sends the unit's Connect sign-in.
        /// </summary>
        IRestClient GetSyncRestClient();
    }

    /// <summary>
    /// Fetches the files that Connect queued for a unit; the caller reads the status and bytes.
    /// </summary>
    public interface ISyncDownloadService
    {
        Task<RestResponse> DownloadFileAsync(Uri uri);
    }

    public class SyncServicesClient : ISyncUploadService, ISyncDownloadService
    {
        private readonly UnitId _unitId;
        private readonly ClientInfo _clientInfo;
        private readonly IAuthDataProvider _authDataProvider;

        public SyncServicesClient(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
        {
            _unitId = unitId;
            _clientInfo = clientInfo;
            _authDataProvider = authDataProvider;
        }

        public async Task<UploadResponse> UploadItemAsync(AuthType authType, UploadType uploadType, Uri uri, byte[] data, bool isLast)
        {
            var request = new RestRequest(uri, Method.Post);
            // Auth takes the unit's DI token, Standard takes its Connect token, and any other auth
            // type sends no token.
            var token = authType == AuthType.Auth ? _authDataProvider.GetDIAuth(_unitId)?.AccessToken
                : authType == AuthType.Standard ? _authDataProvider.GetConnectAuth(_unitId)?.AccessToken
                : null;
            // Only the DI sign-in is required. A missing DI token throws before anything is sent,
            // while a missing Connect token sends the upload without an Authorization header.
            if (authType == AuthType.Auth && token == null)
            {
                throw new DIAuthorizationException(_unitId);
            }

            if (token != null)
            {
                request.AddHeader("Authorization", "Bearer " + token);
            }

            request.AddHeader("X-Last-File", isLast ? "true" : "false");
            // The form field is always named file; only the file name differs, upload.zip for Zip
            // and upload.fit for any other upload type.
            request.AddFile("file", data, uploadType == UploadType.Zip ? "upload.zip" : "upload.fit");

            RestResponse response;
            using (var client = new RestClient(LegacyOverrides.SyncBaseUrl))
            {
                response = await client.ExecuteAsync(request).ConfigureAwait(false);
            }

            if ((int)response.StatusCode >= 400 || response.ResponseStatus != ResponseStatus.Completed)
            {
                throw new RestRequestException(response);
            }

            var location = response.Headers?.FirstOrDefault(h => string.Equals(h.Name, "Location", StringComparison.OrdinalIgnoreCase))?.Value?.ToString();
            // Retry-After is read as whole seconds and turned into milliseconds below, so 30
            // becomes 30000. A value that is not an integer, or a missing header, leaves the delay
            // null.
            var delay = response.Headers?.FirstOrDefault(h => string.Equals(h.Name, "Retry-After", StringComparison.OrdinalIgnoreCase))?.Value?.ToString();
            // A JSON answer tells, file by file, what the import made of the upload.
            var body = response.Content?.TrimStart().StartsWith("{") == true ? JsonConvert.DeserializeObject<UploadResponse>(response.Content) : null;
            // Only DetailedImportResult comes from the body; the status, location and delay come
            // from the response itself.
            return new UploadResponse
            {
                ResponseCode = response.StatusCode,
                ActivityUploadLocation = location,
                ActivityUploadDelay = int.TryParse(delay, out var seconds) ? seconds * 1000 : (int?)null,
                DetailedImportResult = body?.DetailedImportResult
            };
        }

        public IRestClient GetSyncRestClient()
        {
            // The token is read once here and fixed as a default header, so the client keeps that
            // token for its whole life, and the caller disposes the client.
            var client = new RestClient(LegacyOverrides.SyncBaseUrl);
            var token = _authDataProvider.GetConnectAuth(_unitId)?.AccessToken;
            if (token != null)
            {
                client.AddDefaultHeader("Authorization", "Bearer " + token);
            }

            return client;
        }

        public async Task<RestResponse> DownloadFileAsync(Uri uri)
        {
            var request = new RestRequest(uri);
            var token = _authDataProvider.GetConnectAuth(_unitId)?.AccessToken;
            if (token != null)
            {
                request.AddHeader("Authorization", "Bearer " + token);
            }

            // Unlike the upload, an error status or failed transfer is not thrown here; the caller
            // checks the response.
            using (var client = new RestClient(LegacyOverrides.SyncBaseUrl))
            {
                return await client.ExecuteAsync(request).ConfigureAwait(false);
            }
        }
    }
}

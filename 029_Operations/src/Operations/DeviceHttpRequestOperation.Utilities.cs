/*
 * Helpers for DeviceHttpRequestOperation. GetDataTypePath finds a device file for a data type and
 * transfer direction, and the operation uses it for both the request file and the response file.
 * The other helpers turn one deserialized RawResourceRequest into a RestSharp client and request,
 * and ExecuteAsync calls them once per request.
 */
using System;
using System.IO;
using System.Linq;
using DeviceManagement;
using DeviceXmlUtil;
using ProtoBuf;
using RestSharp;
using WBL.Proto.ExpressHttpService;

namespace Operations
{
    public partial class DeviceHttpRequestOperation
    {
        /// <summary>
        /// Creates an operation for a device and data type, with the default REST client factory,
        /// since the factory argument is left out.
        /// </summary>
        public delegate DeviceHttpRequestOperation Factory(IDevice device, Update update);

        /// <summary>
        /// Returns null when the device has no entry for the data type or no file of that data type
        /// matches the direction.
        /// </summary>
        private static string? GetDataTypePath(XmlDevice xmlDevice, Update update, TransferDirection direction)
        {
            if (xmlDevice.MassStorageMode.DataTypes.TryGetValue(update.DataType, out var dataType))
            {
                // HasFlag lets a file marked for both directions match either lookup, and
                // SingleOrDefault throws if more than one file matches.
                var location = dataType.Files.SingleOrDefault(file => file.TransferDirection.HasFlag(direction))?.Location;
                // For example, Path "Data", BaseName "REQ" and FileExtension "bin" combine to
                // "Data/REQ.bin" with the platform's separator; ChangeExtension adds the dot when
                // it is missing.
                if (location != null) return Path.ChangeExtension(Path.Combine(location.Path, location.BaseName), location.FileExtension);
            }

            return default;
        }

        /// <summary>
        /// Reads the whole byte array as one protobuf message of type T.
        /// </summary>
        private static T DeserializeProto<T>(byte[] bytes)
        {
            using var memStream = new MemoryStream(bytes);
            return ProtoBuf.Serializer.Deserialize<T>(memStream);
        }

        private IRestClient GetRestClient(RawResourceRequest request)
        {
            // An unknown BaseUrl value throws ArgumentOutOfRangeException, which ExecuteAsync
            // catches and records for that one request only.
            var baseUrl = request.base_url switch
            {
                RawResourceRequest.BaseUrl.GcsProd => "https://api.gcs.dorleren.com",
                RawResourceRequest.BaseUrl.GcsStage => "https://api.gcs.stage.dorleren.com",
                RawResourceRequest.BaseUrl.GcsTest => "https://api.gcs.test.dorleren.com",
                RawResourceRequest.BaseUrl.GcsChina => "https://api.gcs.dorleren.cn",
                RawResourceRequest.BaseUrl.ConnectapiProd => "https://connectapi.dorleren.com/",
                RawResourceRequest.BaseUrl.ConnectapiStage => "https://connectapistg.dorleren.com/",
                RawResourceRequest.BaseUrl.ConnectapiTest => "https://connectapitest.dorleren.com/",
                RawResourceRequest.BaseUrl.ConnectapiChina => "https://connectapi.dorleren.cn/",
                RawResourceRequest.BaseUrl.EasyhuntProd => "https://api.easyhunt.com",
                RawResourceRequest.BaseUrl.EasyhuntTest => "https://api-test.easyhunt.com",
                _ => throw new ArgumentOutOfRangeException()
            };

            // The factory comes from the constructor, so a caller can supply its own IRestClient
            // in place of a new RestClient.
            return _restClientFactory(baseUrl);
        }

        private static RestRequest GetRestRequest(RawResourceRequest request)
        {
            // An unmapped method throws NotImplementedException, which is handled per request in
            // the same way as an unknown base URL.
            var method = request.Method switch
            {
                RawResourceRequest.HTTPMethod.Get => Method.Get,
                RawResourceRequest.HTTPMethod.Put => Method.Put,
                RawResourceRequest.HTTPMethod.Post => Method.Post,
                RawResourceRequest.HTTPMethod.Delete => Method.Delete,
                RawResourceRequest.HTTPMethod.Patch => Method.Patch,
                RawResourceRequest.HTTPMethod.Head => Method.Head,
                _ => throw new NotImplementedException()
            };

            var restRequest = new RestRequest(request.ServiceUrl, method);
                
            // A null or empty RawBody sends no body, because the null-conditional comparison is
            // false for null.
            if (request.RawBody?.Length > 0)
            {
                restRequest.AddBody(request.RawBody, ContentType.Binary);
            }

            // Every header from the device request is copied unchanged onto the outgoing request.
            foreach (var header in request.Headers)
            {
                restRequest.AddHeader(header.Key, header.Value);
            }

            return restRequest;
        }
    }
}

/*
 * Relays HTTP requests for a device. It reads an encrypted protobuf request file that the device
 * wrote, sends each raw request over HTTP, writes an encrypted protobuf of responses back to the
 * device, and then deletes the request file. CanRunAsync checks without throwing that the request
 * file exists. ExecuteAsync runs through Operation.RunAsync, repeats those checks and throws
 * OperationException when one fails. Each request gets exactly one response, in request order,
 * even when that request fails, so the two lists stay aligned by index.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceXmlUtil;
using Logging;
using ProtoBuf;
using RestSharp;
using Utilities;
using WBL.Proto.ExpressHttpService;
using RawResourceRequest = WBL.Proto.ExpressHttpService.RawResourceRequest;
using RawResourceResponse = WBL.Proto.ExpressHttpService.RawResourceResponse;

namespace Operations
{
    public partial class DeviceHttpRequestOperation : Operation
    {
        private readonly IDeviceService _deviceService;
        private readonly IDevice _device;
        private readonly Update _update;
        /// <summary>
        /// Maps a base URL to a client. The default builds a new RestClient on each call, which
        /// means one for every request.
        /// </summary>
        private readonly Func<string, IRestClient> _restClientFactory;

        public DeviceHttpRequestOperation(IDeviceService deviceService, IDevice device, Update update, Func<string, IRestClient>? restClientFactory = default)
        {
            _deviceService = deviceService;
            _device = device;
            _update = update;
            _restClientFactory = restClientFactory ?? (baseUrl => new RestClient(baseUrl));
        }

        /// <summary>
        /// Looks up the OutputFromUnit file, the same one ExecuteAsync reads, and returns false
        /// instead of throwing at any missing step.
        /// </summary>
        public async Task<bool> CanRunAsync()
        {
            var xmlDevice = await _deviceService.GetXmlDeviceAsync(_device);
            if (xmlDevice == default) return false;

            var deviceInputPath = GetDataTypePath(xmlDevice, _update, TransferDirection.OutputFromUnit);
            if (string.IsNullOrWhiteSpace(deviceInputPath)) return false;

            var deviceManager = _deviceService.GetManager(_device);
            if (deviceManager == default) return false;

            return await deviceManager.FileExistsAsync(deviceInputPath);
        }

        protected override async Task ExecuteAsync()
        {
            var deviceManager = _deviceService.GetManager(_device);
            // Any exception thrown here or below is caught by RunAsync and marks the operation
            // Failed, and the request file is then left on the device.
            if (deviceManager == default) throw new OperationException($"Failed to retrieve DeviceManager for {_device}");

            var xmlDevice = await _deviceService.GetXmlDeviceAsync(_device);
            if (xmlDevice == default) throw new OperationException($"Failed to retrieve XmlDevice for {_device}");

            var deviceOutputPath = GetDataTypePath(xmlDevice, _update, TransferDirection.OutputFromUnit);
            if (deviceOutputPath == null) throw new OperationException("Unable to determine DeviceHttpRequest output path");

            if (!await deviceManager.FileExistsAsync(deviceOutputPath)) throw new OperationException("Device DeviceHttpRequest file does not exist");

            var deviceRequestBytes = await deviceManager.ReadBytes(deviceOutputPath); 
            // The device Id is the TEA key; the same key encrypts the response file below.
            var deviceRequestBytesDecrypted = TEA.Decrypt(deviceRequestBytes, xmlDevice.Id);
            var deviceRequestProto = DeserializeProto<ExpressHTTPService>(deviceRequestBytesDecrypted);
            // Collects the responses; only RawResourceResponses is filled.
            var deviceResponseProto = new ExpressHTTPService();

            foreach (var request in deviceRequestProto.RawResourceRequests)
            {
                // Snapshot of the count, so the catch block can tell whether this request already
                // added its response before it failed.
                var responseCount = deviceResponseProto.RawResourceResponses.Count;
                try
                {
                    var restClient = GetRestClient(request);
                    var restRequest = GetRestRequest(request);
                    var restResponse = await restClient.ExecuteAsync(restRequest);

                    var resourceResponse = new RawResourceResponse
                    {
                        HttpStatusCode = (int) restResponse.StatusCode
                    };

                    // Null response headers are treated as none.
                    foreach (var header in restResponse.Headers ?? Enumerable.Empty<HeaderParameter>())
                    {
                        resourceResponse.Headers.Add(new RawResourceResponse.HTTPHeader
                        {
                            Key = header.Name,
                            Value = header.Value?.ToString()
                        });
                    }

                    deviceResponseProto.RawResourceResponses.Add(resourceResponse);

                    // The body goes to the device only when there is a target location, the status
                    // is 200 and the body is not empty; other outcomes appear in the status and
                    // headers only.
                    if (!string.IsNullOrWhiteSpace(request.ResponseLocation) && restResponse.StatusCode == HttpStatusCode.OK && restResponse.RawBytes?.Length > 0)
                    {
                        await deviceManager.WriteBytes(request.ResponseLocation, restResponse.RawBytes);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "DeviceHttpRequest Failed");
                    // Adds an empty placeholder only if no response was added yet. For example, if
                    // the second of three requests throws in GetRestClient, the list is [r1,
                    // empty, r3]; if WriteBytes throws after the Add, no second entry is added.
                    if (deviceResponseProto.RawResourceResponses.Count == responseCount)
                        deviceResponseProto.RawResourceResponses.Add(new RawResourceResponse());
                }
            }

            // The response goes to the InputToUnit file, which is a different location from the
            // request file.
            var deviceInputPath = GetDataTypePath(xmlDevice, _update, TransferDirection.InputToUnit);

            // Nothing is written when the device defines no input file or the request file held no
            // requests, but the request file is still deleted afterwards.
            if (deviceInputPath != null && deviceResponseProto.RawResourceResponses.Count > 0)
            {
                using (var memStream = new MemoryStream())
                {
                    ProtoBuf.Serializer.Serialize(memStream, deviceResponseProto);
                    memStream.Seek(0, SeekOrigin.Begin);
                    // Serializes, then encrypts the whole buffer with the same device Id key used
                    // to decrypt the request.
                    var deviceResponseBytesEncrypted = TEA.Encrypt(memStream.ToArray(), xmlDevice.Id);
                    await deviceManager.WriteBytes(deviceInputPath, deviceResponseBytesEncrypted);
                }
            }

            // Delete DeviceHttpRequest file from device
            await deviceManager.DeleteAsync(deviceOutputPath);
        }
    }
}

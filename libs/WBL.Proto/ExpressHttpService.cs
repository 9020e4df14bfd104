/*
 * Protocol Buffers contracts, serialized with protobuf-net, for HTTP requests that a device hands
 * to the computer and the answers that go back. ExpressHTTPService is the container: field 1
 * repeats RawResourceRequest and field 2 repeats RawResourceResponse. A request picks a base URL
 * from a fixed enum, then adds a service path, a method, headers and a raw body. A response
 * carries a status code and headers. Every message implements IExtensible, so fields that these
 * classes do not declare are kept on read and written out again.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace WBL.Proto.ExpressHttpService
{
    /// <summary>
    /// One HTTP request that a device asks the computer to make for it.
    /// </summary>
    [ProtoContract]
    public class RawResourceRequest : IExtensible
    {
        private IExtension _extensionData;

        /// <summary>
        /// Only the numeric value goes on the wire, so renumbering or reordering these members
        /// changes how existing data decodes; the ProtoEnum names are the .proto names.
        /// </summary>
        [ProtoContract]
        public enum BaseUrl
        {
            /// <summary>
            /// GcsProd is 0, the default, so a request whose base_url field is absent decodes as
            /// GcsProd.
            /// </summary>
            [ProtoEnum(Name = @"GCS_PROD")] GcsProd = 0,
            [ProtoEnum(Name = @"GCS_STAGE")] GcsStage = 1,
            [ProtoEnum(Name = @"GCS_TEST")] GcsTest = 2,
            [ProtoEnum(Name = @"GCS_CHINA")] GcsChina = 3,
            [ProtoEnum(Name = @"CONNECTAPI_PROD")] ConnectapiProd = 4,
            [ProtoEnum(Name = @"CONNECTAPI_STAGE")] ConnectapiStage = 5,
            [ProtoEnum(Name = @"CONNECTAPI_TEST")] ConnectapiTest = 6,
            [ProtoEnum(Name = @"CONNECTAPI_CHINA")] ConnectapiChina = 7,
            [ProtoEnum(Name = @"EASYHUNT_PROD")] EasyhuntProd = 8,
            [ProtoEnum(Name = @"EASYHUNT_TEST")] EasyhuntTest = 9
        }

        [ProtoContract]
        public enum HTTPMethod
        {
            /// <summary>
            /// Get is 0, so a request without a method field decodes as GET.
            /// </summary>
            [ProtoEnum(Name = @"GET")] Get = 0,
            [ProtoEnum(Name = @"PUT")] Put = 1,
            [ProtoEnum(Name = @"POST")] Post = 2,
            [ProtoEnum(Name = @"DELETE")] Delete = 3,
            [ProtoEnum(Name = @"PATCH")] Patch = 4,
            [ProtoEnum(Name = @"HEAD")] Head = 5
        }

        [ProtoMember(1, Name = @"base_url")]
        public BaseUrl base_url { get; set; }

        [ProtoMember(2, Name = @"service_url")]
        public string ServiceUrl { get; set; }

        [ProtoMember(3, Name = @"method")]
        public HTTPMethod Method { get; set; }

        /// <summary>
        /// Request headers reuse the HTTPHeader message nested in RawResourceResponse. The list is
        /// built here and has no setter, so protobuf-net adds the decoded headers to it.
        /// </summary>
        [ProtoMember(4, Name = @"headers")]
        public List<RawResourceResponse.HTTPHeader> Headers { get; } = new List<RawResourceResponse.HTTPHeader>();

        /// <summary>
        /// A bytes field; a null body writes no field at all.
        /// </summary>
        [ProtoMember(5, Name = @"raw_body")]
        public byte[] RawBody { get; set; }

        [ProtoMember(6, Name = @"response_location")]
        public string ResponseLocation { get; set; }

        /// <summary>
        /// protobuf-net calls this to reach the store of unknown fields; with createIfMissing false
        /// it returns the current store, which may be null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
    }

    /// <summary>
    /// The answer to one RawResourceRequest, written back to the device.
    /// </summary>
    [ProtoContract]
    public class RawResourceResponse : IExtensible
    {
        private IExtension _extensionData;

        [ProtoContract]
        public class HTTPHeader : IExtensible
        {
            private IExtension _extensionData;

            [ProtoMember(1, Name = @"key")]
            public string Key { get; set; }

            [ProtoMember(2, Name = @"value")]
            public string Value { get; set; }

            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        /// <summary>
        /// A response that leaves this field unset decodes as 0.
        /// </summary>
        [ProtoMember(1, Name = @"http_status_code")]
        public int HttpStatusCode { get; set; }

        [ProtoMember(2, Name = @"headers")]
        public List<HTTPHeader> Headers { get; } = new List<HTTPHeader>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
    }

    /// <summary>
    /// The file a device and the computer exchange: the device's requests one way, the answers the
    /// other.
    /// </summary>
    [ProtoContract]
    public class ExpressHTTPService : IExtensible
    {
        private IExtension _extensionData;

        /// <summary>
        /// Both lists are get-only and filled in place on read, so one message can carry requests
        /// and responses together.
        /// </summary>
        [ProtoMember(1, Name = @"raw_resource_requests")]
        public List<RawResourceRequest> RawResourceRequests { get; } = new List<RawResourceRequest>();

        [ProtoMember(2, Name = @"raw_resource_responses")]
        public List<RawResourceResponse> RawResourceResponses { get; } = new List<RawResourceResponse>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
    }
}

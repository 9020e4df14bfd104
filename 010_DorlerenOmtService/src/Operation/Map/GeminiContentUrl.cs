/*
 * Describes one downloadable file: its URL type, address, MD5 digest and size in bytes.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    using Newtonsoft.Json;

    using System;

    public class GeminiContentUrl
    {
        /// <summary>
        /// In JSON this property uses the key Type.
        /// </summary>
        [JsonProperty("Type")]
        public GeminiUrlType GeminiUrlType { get; set; }

        public string Url { get; set; }

        public byte[] Md5 { get; set; }

        public long SizeInBytes { get; set; }
    }
}

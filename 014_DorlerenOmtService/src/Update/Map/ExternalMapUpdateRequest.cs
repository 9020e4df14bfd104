using System;
using System.Net.Http;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;
using NLog;

namespace Dorleren.Omt.Service.Update.Map {
    /// <summary>
    /// A request for a single, detailed map update
    /// </summary>
    public class ExternalMapUpdateRequest {

        /// <summary>
        /// Update endpoint for map updates
        /// </summary>
        public Uri MapUpdateUri { get; set; }
        /// <summary>
        /// Desired locale for the response
        /// </summary>
        public string Locale { get; set; }
        /// <summary>
        /// Device for which the updates are being requested
        /// </summary>
        public IDetailedDevice Device { get; set; }
    }
}

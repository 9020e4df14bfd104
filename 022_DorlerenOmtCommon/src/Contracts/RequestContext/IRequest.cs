/*
 * Holds per-request state: client identity and platform, endpoint and server, headers, start time,
 * messages, serialized body and the last recorded exception, all settable by implementers.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Common.Contracts.RequestContext
{
    public interface IRequest
    {
        string ClientApplication { get; set; }

        string ClientLocaleCode { get; set; }

        string ClientOperatingSystem { get; set; }

        string ClientOperatingSystemVersion { get; set; }

        string ClientOperatingSystemVersionRevision { get; set; }

        string EndpointName { get; set; }

        /// <summary>
        /// One header name can carry several values, each kept in the sequence.
        /// </summary>
        ICollection<KeyValuePair<string, IEnumerable<string>>> Headers { get; set; }

        Exception LastException { get; set; }

        DateTime RequestBeginTime { get; set; }

        ICollection<RequestMessage> RequestMessages { get; set; }

        string SerializedRequest { get; set; }

        string ServerName { get; set; }

        string ServiceVersion { get; set; }

        long? UnitId { get; set; }
    }
}

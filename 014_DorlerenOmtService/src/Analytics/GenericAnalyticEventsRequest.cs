using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Analytics
{
    /// <summary>
    /// The request container for generic analytic events.
    /// </summary>
    public class GenericAnalyticEventsRequest
    {
        /// <summary>
        /// Gets or sets the generic analytic events.
        /// </summary>
        /// <value>
        /// The generic analytic events.
        /// </value>
        [JsonProperty("genericAnalyticEvents")]
        public IEnumerable<GenericAnalyticEvent> GenericAnalyticEvents { get; set; }
    }

    /// <summary>
    /// The Generic Analytic Events
    /// </summary>
    public class GenericAnalyticEvent
    {
        /// <summary>
        /// Gets or sets the type of the event.
        /// </summary>
        /// <value>
        /// The type of the event.
        /// </value>
        [JsonProperty("eventType")]
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        /// <value>
        /// The time stamp.
        /// </value>
        [JsonProperty("timeStamp")]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the zipped payload.
        /// </summary>
        /// <value>
        /// The zipped payload.
        /// </value>
        [JsonProperty("zippedPayload")]
        public byte[] ZippedPayload { get; set; }
    }
}

/*
 * A single error report as a data contract: component, version, timestamp, message, culture and a
 * nested ExceptionInfo. Each member is serialized in a fixed order, 0 to 5, under an explicit
 * name.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Event
{
    [DataContract]
    public class ErrorEvent : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "ApplicationComponent")]
        public string ApplicationComponent { get; set; }
        [DataMember(Order = 1, Name = "ApplicationVersion")]
        public string ApplicationVersion { get; set; }
        /// <summary>
        /// The wire name is "TimeStamp" with a capital S, although the property is Timestamp, so
        /// renaming the property leaves the serialized form unchanged.
        /// </summary>
        [DataMember(Order = 2, Name = "TimeStamp")]
        public DateTime Timestamp { get; set; }
        [DataMember(Order = 3, Name = "Message")]
        public string Message { get; set; }
        [DataMember(Order = 4, Name = "Culture")]
        public string Culture { get; set; }
        [DataMember(Order = 5, Name = "Error")]
        public ExceptionInfo Error { get; set; }
        /// <summary>
        /// Holds members that are not declared here, so they survive a read-then-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace AnalyticsApi
{
    /// <summary>
    /// Where analytics events and exceptions go.
    /// </summary>
    public interface IAnalyticsProvider
    {
        void TrackEvent(string name, IDictionary<string, string> properties = null);

        void TrackException(Exception exception, bool isFatal = false, OperationContext context = null, IDictionary<string, string> properties = null);
    }

    /// <summary>
    /// The operation an event or exception came from.
    /// </summary>
    public sealed class OperationContext
    {
        public OperationContext(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }
    }

    /// <summary>
    /// The static entry point for code that has no provider handed in; it forwards to the provider
    /// that the program set, and drops what is tracked before one is set.
    /// </summary>
    public static class Analytics
    {
        public static IAnalyticsProvider Provider { get; set; }

        public static void TrackEvent(string name, string value) =>
            Provider?.TrackEvent(name, new Dictionary<string, string> { ["Value"] = value });

        public static void TrackEvent(string name, OperationContext context) =>
            Provider?.TrackEvent(name, new Dictionary<string, string> { ["OperationId"] = context.Id.ToString(), ["OperationName"] = context.Name });

        /// <summary>
        /// Tracks an exception; the data's public properties go along under the given name.
        /// </summary>
        public static void TrackException(Exception exception, bool isFatal, OperationContext context, string dataName = null, object data = null)
        {
            var properties = data?.GetType().GetProperties()
                .ToDictionary(p => $"{dataName}.{p.Name}", p => p.GetValue(data)?.ToString());
            Provider?.TrackException(exception, isFatal, context, properties);
        }
    }
}

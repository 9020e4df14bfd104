/*
 * Sends the program's analytics events and exceptions to Application Insights through one
 * TelemetryClient, which the constructor builds on a default configuration and tags with the
 * installation guid as user id and the session guid as session id. The constructor also installs
 * the new instance as AnalyticsApi.Analytics.Provider. Dispose detaches it from there only if it
 * is still the installed provider, then flushes the client and disposes the configuration.
 * AnalyticsEvents holds the event and property names as string constants.
 */
using System;
using System.Collections.Generic;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace Services.Analytics
{
    /// <summary>
    /// The program's analytics provider, as the UI resolves it.
    /// </summary>
    public interface IAnalyticsProvider : AnalyticsApi.IAnalyticsProvider
    {
    }

    /// <summary>
    /// Sends analytics through Application Insights, tagged with the installation and the session;
    /// it also becomes the provider behind AnalyticsApi.Analytics.
    /// </summary>
    public sealed class AppInsightsAnalytics : IAnalyticsProvider, IDisposable
    {
        private readonly TelemetryConfiguration _configuration;
        private readonly TelemetryClient _client;

        public AppInsightsAnalytics(Guid installationGuid, Guid sessionId)
        {
            _configuration = TelemetryConfiguration.CreateDefault();
            _client = new TelemetryClient(_configuration);
            _client.Context.User.Id = installationGuid.ToString();
            _client.Context.Session.Id = sessionId.ToString();
            // The assignment has no condition, so each newly built instance replaces whatever
            // provider was installed before it.
            AnalyticsApi.Analytics.Provider = this;
        }

        public void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            _client.TrackEvent(name, properties);

        public void TrackException(Exception exception, bool isFatal = false, AnalyticsApi.OperationContext context = null, IDictionary<string, string> properties = null)
        {
            // A fatal exception goes out as Critical and any other as Error; for example, isFatal
            // false gives SeverityLevel.Error.
            var telemetry = new ExceptionTelemetry(exception)
            {
                SeverityLevel = isFatal ? SeverityLevel.Critical : SeverityLevel.Error
            };
            // Only with a context does the exception get an operation id (the context's Id as
            // text) and an operation name.
            if (context != null)
            {
                telemetry.Context.Operation.Id = context.Id.ToString();
                telemetry.Context.Operation.Name = context.Name;
            }

            // A null map adds nothing, and each pair overwrites any property with the same key.
            foreach (var property in properties ?? new Dictionary<string, string>())
            {
                telemetry.Properties[property.Key] = property.Value;
            }

            _client.TrackException(telemetry);
        }

        public void Dispose()
        {
            // Disposing an instance that a newer one has replaced leaves the newer provider in
            // place.
            if (AnalyticsApi.Analytics.Provider == this)
            {
                AnalyticsApi.Analytics.Provider = null;
            }

            // Flushing comes first, so buffered telemetry is sent while the configuration is still
            // undisposed.
            _client.Flush();
            _configuration.Dispose();
        }
    }
}

namespace Services.Generated.DisplayNames
{
    /// <summary>
    /// The names of the analytics events and of their properties.
    /// </summary>
    public static class AnalyticsEvents
    {
        public static class ExpressLaunched
        {
            /// <summary>
            /// nameof gives the constant the text ScreenResolution.
            /// </summary>
            public const string ScreenResolution = nameof(ScreenResolution);
        }
    }
}

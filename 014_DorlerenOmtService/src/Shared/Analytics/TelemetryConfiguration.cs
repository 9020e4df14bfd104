/*
 * A plain settings object that carries the user, session, locale, component and screen details for
 * telemetry. It has no logic, and whoever builds the telemetry client fills it in.
 */
using Dorleren.Omt.Service.Shared.Analytics;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using System.Net.Http;

namespace Dorleren.Omt.Service.Shared.Analytics
{
    public class TelemetryConfiguration
    {
        public string UserId { get; set; }
        public string SessionId { get; set; }
        public string InstrumentationKey { get; set; }
        public string Language { get; set; }
        public string ComponentName { get; set; }
        public string ComponentVersion { get; set; }
        /// <summary>
        /// These stay 0 unless set, and the service module shown never sets them.
        /// </summary>
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public bool IsDebug { get; set; }
    }
}

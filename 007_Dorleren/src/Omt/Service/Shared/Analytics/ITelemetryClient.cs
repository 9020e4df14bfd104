/*
 * Sends crashes, handled and unhandled exceptions, page views, named events, boolean values and
 * operation states to telemetry, optionally tagged with a device and extra string properties or
 * numeric metrics. Flush pushes any pending data.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Shared.Analytics
{
    public interface ITelemetryClient
    {
        void TrackCrash(Exception exception, IDevice device = null, IDictionary<string, string> properties = null);
        void TrackHandledException(Exception exception, TelemetrySeverity severity, string groupId = null, IDevice device = null,IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackPageView(string page, IDevice device = null, IDictionary<string, string> properties = null);
        void TrackBool(string eventName, bool value, IDevice device = null, IDictionary<string, string> properties = null);
        /// <summary>
        /// Passing an IDetailedDevice selects this overload; a plain IDevice selects the one above.
        /// </summary>
        void TrackBool(string eventName, bool value, IDetailedDevice device = null, IDictionary<string, string> properties = null);
        void TrackEvent(string eventName, IDevice device = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackEvent(string eventName, IDetailedDevice device = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackOperation(OperationToken opToken, OperationState state, IDevice device = null, Dictionary<string, string> additionalProps = null);
        /// <summary>
        /// Variant that links the exception to an optional operation token instead of a severity
        /// and group.
        /// </summary>
        void TrackHandledException(Exception exception, OperationToken? opToken = null, IDevice device = null);
        void TrackUnhandledException(Exception exception);
        void Flush();
    }
}

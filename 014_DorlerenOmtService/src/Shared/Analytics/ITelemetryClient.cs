/*
 * Telemetry sink for page views, operation state changes, and handled and unhandled exceptions,
 * plus a Flush call.
 */
namespace Dorleren.Omt.Service.Shared.Analytics
{
    using System;
    using System.Collections.Generic;
    using Dorleren.Omt.Device.DataTypes;
    using Operation;

    public interface ITelemetryClient
    {
        void Flush();

        void TrackPageView(string page, Dictionary<string, object> properties = null);
        void TrackOperation(OperationToken opToken, OperationState state, IDevice device = null, Dictionary<string, string> additionalProps = null);

        /// <summary>
        /// The token and device are optional, so exceptions thrown outside any operation can still
        /// be tracked.
        /// </summary>
        void TrackHandledException(
            Exception exception,
            OperationToken? opToken = null,
            IDevice device = null);

        void TrackUnhandledException(
            Exception exception);
    }
}

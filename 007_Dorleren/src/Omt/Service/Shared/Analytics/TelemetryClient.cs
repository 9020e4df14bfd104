/*
 * Wraps an Application Insights client so callers can report crashes, handled exceptions, page
 * views, events and operation steps, each optionally enriched with device details. The constructor
 * validates the configuration, points the process-wide Active Application Insights configuration
 * at the given key with a persistence channel, and stamps the client context with user, session,
 * OS, component and screen values that the client attaches to the items it tracks. Each Track
 * method builds one telemetry item, merges device data and caller dictionaries through the
 * extension methods at the bottom, and hands the item to that client. In release builds a timer
 * flushes buffered items periodically, and Dispose stops that timer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.Aspects;
using Dorleren.Omt.Util;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using NLog;

namespace Dorleren.Omt.Service.Shared.Analytics
{
    public class TelemetryClient : ITelemetryClient, IDisposable
    {
        public static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The single client built in the constructor. Every Track method and Flush go through it,
        /// so the Context values set once apply to all items it sends.
        /// </summary>
        private readonly Microsoft.ApplicationInsights.TelemetryClient m_client;
        /// <summary>
        /// Null in debug builds, where no periodic flush is scheduled, so Dispose checks for null.
        /// </summary>
        private readonly Timer m_timer;

        /// <summary>
        /// Throws before touching any global state if configuration is null or if any of UserId,
        /// InstrumentationKey, ComponentName or ComponentVersion is empty or whitespace; SessionId,
        /// Language and screen size may be left unset.
        /// </summary>
        public TelemetryClient(TelemetryConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (string.IsNullOrWhiteSpace(configuration.UserId))
            {
                throw new ArgumentException("configuration.UserId can not be empty");
            }
            if (string.IsNullOrWhiteSpace(configuration.InstrumentationKey))
            {
                throw new ArgumentException("configuration.InstrumentationKey can not be empty");
            }
            if (string.IsNullOrWhiteSpace(configuration.ComponentName))
            {
                throw new ArgumentException("configuration.ComponentName can not be empty");
            }
            if (string.IsNullOrWhiteSpace(configuration.ComponentVersion))
            {
                throw new ArgumentException("configuration.ComponentVersion can not be empty");
            }

            // Turn on Developer Mode whilst debugging
            Microsoft.ApplicationInsights.Extensibility.TelemetryConfiguration.Active.InstrumentationKey = configuration.InstrumentationKey;
            if (configuration.IsDebug)
            {
                Microsoft.ApplicationInsights.Extensibility.TelemetryConfiguration.Active.TelemetryChannel.DeveloperMode = true;
            }
            // These assignments go to the process-wide Active configuration, and the parameterless
            // client constructor below reads that configuration, which is why they must come
            // first.
            Microsoft.ApplicationInsights.Extensibility.TelemetryConfiguration.Active.TelemetryChannel = new Microsoft.ApplicationInsights.Channel.PersistenceChannel();

            m_client = new Microsoft.ApplicationInsights.TelemetryClient();

            m_client.Context.Device.OperatingSystem = EnvironmentUtil.GetOSVersion();
            m_client.Context.Device.Language = configuration.Language;
            m_client.Context.User.Id = configuration.UserId;
            m_client.Context.Session.Id = configuration.SessionId;
            m_client.Context.Component.Version = configuration.ComponentVersion;
            // Suppress location collection on server-side by passing along all zero's
            m_client.Context.Location.Ip = "127.0.0.0";

            // Resolution is recorded when at least one dimension is positive: width 1920 and
            // height 0 gives "1920x0", while 0 and 0 leaves out both the device field and the
            // property.
            if (configuration.ScreenWidth > 0 || configuration.ScreenHeight > 0)
            {
                var screenResolution = string.Format("{0}x{1}", configuration.ScreenWidth, configuration.ScreenHeight);
                m_client.Context.Device.ScreenResolution = screenResolution;
                m_client.Context.Properties.Add("System.Resolution", screenResolution);
            }

            // Each of these keys is added once to this instance's context and then appears as a
            // property on every item the client tracks.
            m_client.Context.Properties.Add("System.Type", "PC");
            m_client.Context.Properties.Add("Component.Name", configuration.ComponentName);
            var configurationType = configuration.IsDebug ? "Debug" : "Release";
            m_client.Context.Properties.Add("Component.BuildType", configurationType);

            if (!configuration.IsDebug)
            {
                // The first flush fires 30 seconds after construction and then every 15 minutes.
                // The callback runs on a timer thread, and FlushAsync moves the actual flush onto
                // a task.
                m_timer = new Timer(FlushAsync, null, TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(15));
            }
        }

        /// <summary>
        /// Releases only the timer and does not call Flush.
        /// </summary>
        public void Dispose()
        {
            if (m_timer != null)
            {
                m_timer.Dispose();
            }
        }

        /// <summary>
        /// Records the exception as Critical and unhandled. Device properties go in first and
        /// caller properties second, so a caller key matching a Device.* key replaces the device
        /// value.
        /// </summary>
        public void TrackCrash(Exception exception,
            IDevice device = null,
            IDictionary<string, string> properties = null)
        {
            var telemetry = new ExceptionTelemetry();
            telemetry.Exception = exception;
            telemetry.SeverityLevel = SeverityLevel.Critical;
            telemetry.HandledAt = ExceptionHandledAt.Unhandled;
            telemetry.AddDevice(device);
            telemetry.Properties.AddRange(properties);
            m_client.TrackException(telemetry);
        }

        public void TrackHandledException(Exception exception, //Mandatory
            TelemetrySeverity severity, //Mandatory
            string groupId = null, //Optional
            IDevice device = null, //Optional
            IDictionary<string, string> properties = null, //Optional
            IDictionary<string, double> metrics = null) //Optional
        {
            var telemetry = new ExceptionTelemetry();
            telemetry.Exception = exception;

            // Maps the five TelemetrySeverity values one to one onto SeverityLevel; any other
            // value leaves SeverityLevel unset.
            switch (severity)
            {
                case TelemetrySeverity.Critical:
                    telemetry.SeverityLevel = SeverityLevel.Critical;
                    break;
                case TelemetrySeverity.Error:
                    telemetry.SeverityLevel = SeverityLevel.Error;
                    break;
                case TelemetrySeverity.Warning:
                    telemetry.SeverityLevel = SeverityLevel.Warning;
                    break;
                case TelemetrySeverity.Information:
                    telemetry.SeverityLevel = SeverityLevel.Information;
                    break;
                case TelemetrySeverity.Verbose:
                    telemetry.SeverityLevel = SeverityLevel.Verbose;
                    break;
            }

            telemetry.HandledAt = ExceptionHandledAt.UserCode;
            // The group is added to a copy of the caller's dictionary when one is passed, and Add
            // throws if it already holds "Exception.Group".
            if (!string.IsNullOrWhiteSpace(groupId))
            {
                properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
                properties.Add("Exception.Group", groupId);
            }
            // AddDevice uses Add and AddRange uses the indexer, so device properties must come
            // first. In the reverse order a caller-supplied Device.* key would make AddDevice
            // throw on the duplicate.
            telemetry.AddDevice(device);
            telemetry.Properties.AddRange(properties);
            // A null metrics dictionary adds nothing.
            telemetry.Metrics.AddRange(metrics);

            m_client.TrackException(telemetry);
        }

        public void TrackPageView(string page,
            IDevice device = null,
            IDictionary<string, string> properties = null)
        {
            var telemetry = new PageViewTelemetry();
            telemetry.Name = page;
            telemetry.AddDevice(device);
            telemetry.Properties.AddRange(properties);
            m_client.TrackPageView(telemetry);
        }

        /// <summary>
        /// The bool becomes the Result.Bool metric, with true as 1.0 and false as 0.0.
        /// </summary>
        public void TrackBool(string eventName,
            bool value,
            IDevice device = null,
            IDictionary<string, string> properties = null)
        {
            var telemetry = new EventTelemetry(eventName);
            telemetry.AddDevice(device);
            telemetry.Properties.AddRange(properties);
            telemetry.Metrics.Add("Result.Bool", Convert.ToDouble(value));
            m_client.TrackEvent(telemetry);
        }

        /// <summary>
        /// Same as the IDevice overload, but the IDetailedDevice extension also adds
        /// Device.MarketSegment.
        /// </summary>
        public void TrackBool(string eventName,
            bool value,
            IDetailedDevice device = null,
            IDictionary<string, string> properties = null)
        {
            var telemetry = new EventTelemetry(eventName);
            telemetry.AddDevice(device);
            telemetry.Properties.AddRange(properties);
            telemetry.Metrics.Add("Result.Bool", Convert.ToDouble(value));
            m_client.TrackEvent(telemetry);
        }

        public void TrackEvent(string eventName,
            IDevice device = null,
            IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            var telemetry = new EventTelemetry(eventName);
            telemetry.AddDevice(device);
            telemetry.Properties.AddRange(properties);
            telemetry.Metrics.AddRange(metrics);
            m_client.TrackEvent(telemetry);
        }

        public void TrackEvent(string eventName,
            IDetailedDevice device = null,
            IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            var telemetry = new EventTelemetry(eventName);
            telemetry.AddDevice(device);
            telemetry.Properties.AddRange(properties);
            telemetry.Metrics.AddRange(metrics);
            m_client.TrackEvent(telemetry);
        }

        /// <summary>
        /// An operation's step as an event named after its type and state, keyed by its id.
        /// </summary>
        public void TrackOperation(OperationToken opToken, OperationState state, IDevice device = null, Dictionary<string, string> additionalProps = null)
        {
            // The event name joins the token type and the state, so type T in state S gives
            // "Operation.T.S". The id goes into a property so that all steps of one operation can
            // be grouped.
            var telemetry = new EventTelemetry($"Operation.{opToken.Type}.{state}");
            telemetry.AddDevice(device);
            // Operation.Id is added before additionalProps, so a caller entry with the same key
            // replaces it rather than throwing.
            telemetry.Properties.Add("Operation.Id", opToken.Id.ToString());
            telemetry.Properties.AddRange(additionalProps);
            m_client.TrackEvent(telemetry);
        }

        /// <summary>
        /// Reports at Error severity and uses the operation type name as the Exception.Group
        /// property. With no token the group is null, so no group property is added and no
        /// properties or metrics are passed.
        /// </summary>
        public void TrackHandledException(Exception exception, OperationToken? opToken = null, IDevice device = null)
        {
            TrackHandledException(exception, TelemetrySeverity.Error, opToken?.Type.ToString(), device);
        }

        /// <summary>
        /// Delegates to TrackCrash without a device or properties.
        /// </summary>
        public void TrackUnhandledException(Exception exception)
        {
            TrackCrash(exception);
        }

        /// <summary>
        /// Sends the client's buffered items synchronously. It is called by the timer through
        /// FlushAsync and can also be called directly.
        /// </summary>
        public void Flush()
        {
            Logger.Info("Flushing telemetry...");
            m_client.Flush();
        }

        /// <summary>
        /// Timer callback; state is ignored. The task is not awaited, so an exception thrown by
        /// Flush stays on the task and never reaches the timer thread.
        /// </summary>
        private void FlushAsync(object state)
        {
            System.Threading.Tasks.Task.Run(() => { Flush(); });
        }
    }

    /// <summary>
    /// Helpers that merge dictionaries and device details into telemetry property and metric bags.
    /// </summary>
    internal static class TelemetryExtensions
    {
        /// <summary>
        /// Copies each entry of otherMap into map through the indexer, so existing keys are
        /// overwritten, and a null otherMap does nothing. For example, {a:1} merged with {a:2, b:3}
        /// becomes {a:2, b:3}.
        /// </summary>
        public static void AddRange<TKey, TResult>(this IDictionary<TKey, TResult> map,
            IDictionary<TKey, TResult> otherMap)
        {
            if (otherMap == null)
            {
                return;
            }
            foreach (var item in otherMap)
            {
                map[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Adds every key with Add, so a bag that already holds any of these Device.* keys throws.
        /// A null device adds nothing. UnitID and DeviceType are formatted with the invariant
        /// culture so their text does not vary by locale.
        /// </summary>
        public static void AddDevice(this ISupportProperties telemetry, IDevice device)
        {
            if (device == null)
            {
                return;
            }
            telemetry.Properties.Add("Device.UnitID", device.UnitID.ToString(CultureInfo.InvariantCulture));
            telemetry.Properties.Add("Device.Model", device.Model);
            telemetry.Properties.Add("Device.Type", device.DeviceType.ToString(CultureInfo.InvariantCulture));
            telemetry.Properties.Add("Device.SoftwareVersion", device.FirmwareVersion);
            telemetry.Properties.Add("Device.SoftwarePartNumber", device.FirmwarePartNumber);
            // IsAnt reduces the transport to exactly two values, ANT or Non-ANT.
            telemetry.Properties.Add("Device.CommCategory", device.IsAnt() ? "ANT" : "Non-ANT");
            telemetry.Properties.Add("Device.MountType", device.MountPoint.MountType.ToString());
        }

        /// <summary>
        /// Writes the wrapped device's properties first and then MarketSegment. A null wrapper adds
        /// nothing, but a non-null wrapper whose Device is null gets only the segment.
        /// </summary>
        public static void AddDevice(this ISupportProperties telemetry, IDetailedDevice device)
        {
            if (device == null)
            {
                return;
            }
            telemetry.AddDevice(device.Device);
            telemetry.Properties.Add("Device.MarketSegment", device.Capabilities.MarketSegment.ToString());
        }
    }
}

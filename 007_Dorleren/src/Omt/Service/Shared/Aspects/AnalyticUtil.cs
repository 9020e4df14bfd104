/*
 * Turns device, task-status and exception data into protobuf analytics objects and posts them over
 * HTTP. CreateStageEndedEvent is the main assembly point: it combines CreateUnitInfo, CreateResult
 * and CreateErrorInfo into one install-stage event. SendAnalyticAsync serializes any such object
 * with protobuf-net and posts the bytes. GetFieldInfos is a separate reflection helper that finds
 * fields of a given type along a class hierarchy.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.Analytics;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Util;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using ProtoBuf;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dorleren.Omt.Service.Shared.Aspects
{
    public static class AnalyticUtil
    {
        /// <summary>
        /// Component repeats the application name. The locale is read from the calling thread's
        /// current culture at call time, so different threads can produce different values.
        /// </summary>
        public static EventClientInfo CreateClientInfo(string name, string version, Guid computerGuid)
        {
            return new EventClientInfo
            {
                ApplicationName = name,
                ApplicationVersion = version,
                Component = name,
                ComputerGuid = computerGuid.ToString(),
                LocaleCode = System.Globalization.CultureInfo.CurrentCulture.Name,
                OperatingSystemType = "windows",
                OperatingSystemVersion = EnvironmentUtil.GetOSVersion()
            };

        }

        /// <summary>
        /// Returns null for a null device, which leaves UnitInfo null on events built from it.
        /// DeviceType is stored as its integer value.
        /// </summary>
        public static AnalyticUnitInfo CreateUnitInfo(IDevice device)
        {
            if (device == null)
            {
                return null;
            }
            return new AnalyticUnitInfo
            {
                UnitId = device.UnitID,
                SoftwarePartNumber = device.FirmwarePartNumber,
                SoftwareVersion = device.FirmwareVersion,
                DeviceType = (int) device.DeviceType,
                Model = device.Model
            };
        }

        /// <summary>
        /// Only the three final TaskStatus values map to a result; a status that is still pending
        /// or running gives None.
        /// </summary>
        public static ExpressActionResult CreateResult(TaskStatus status)
        {
            switch (status)
            {
                case TaskStatus.Canceled:
                    return ExpressActionResult.Cancelled;
                case TaskStatus.Faulted:
                    return ExpressActionResult.Failure;
                case TaskStatus.RanToCompletion:
                    return ExpressActionResult.Success;
                default:
                    return ExpressActionResult.None;
            }
        }

        /// <summary>
        /// Stage is always Install, and the same result and error objects are placed on both the
        /// event and its InstallInfo. UpdateKey is blank, the start and end times are both the
        /// current local time, and the garage, map and software sections are empty objects.
        /// </summary>
        public static ExpressUpdateStageEndedEvent CreateStageEndedEvent(ExpressUpdateType type, IDevice device, TaskStatus status,
            Exception exception, string component)
        {
            var e = new ExpressUpdateStageEndedEvent
            {
                ComponentName = component,
                ComponentVersion = AssemblyUtil.Version,
                UpdateType = type,
                UnitInfo = CreateUnitInfo(device),
                Stage = ExpressUpdateStage.Install
            };

            var result = CreateResult(status);
            var error = CreateErrorInfo(exception);
            e.Result = result;
            e.Error = error;
            e.InstallInfo = new ExpressInstallInfo
            {
                Result = result,
                Error = error
            };
            e.UpdateKey = string.Empty;
            e.Duration = new Duration
            {
                TimeStarted = DateTime.Now,
                TimeEnded = DateTime.Now
            };
            e.GarageUpdateInfo = new ExpressGarageUpdateInfo();
            e.MapUpdateInfo = new ExpressMapUpdateInfo();
            e.SoftwareUpdateInfo = new ExpressSoftwareUpdateInfo();
            return e;
        }

        public static ErrorInfo CreateErrorInfo(Exception exception)
        {
            if (exception == null)
            {
                return null;
            }
            // Flattening reduces nested aggregates to a single level. GetBaseException then
            // unwraps one-item chains, so a task failure wrapping a single IOException is reported
            // as that IOException. With several inner exceptions the aggregate itself is reported.
            if (exception is AggregateException)
            {
                exception = ((AggregateException)exception).Flatten().GetBaseException();
            }

            var error = new ErrorInfo
            {
                Type = exception.GetType().ToString(),
                Message = exception.Message,
                StackTrace = exception.StackTrace
            };
            // Inner exceptions are recorded recursively, one ErrorInfo per level.
            if (exception.InnerException != null)
            {
                error.InnerError = CreateErrorInfo(exception.InnerException);
            }

            // Tags stored under the analytics error key in exception.Data are joined with commas,
            // so ["a", "b"] gives "a,b". An empty list, or a value that is not a List<string>,
            // leaves ErrorTag unset.
            if (exception.Data.Contains("Dorleren.Omt.Util.Aspects.Analytics.ErrorKey"))
            {
                var errorTags = exception.Data["Dorleren.Omt.Util.Aspects.Analytics.ErrorKey"] as List<string>;
                if (errorTags != null && errorTags.Any())
                {
                    error.ErrorTag = string.Join(",", errorTags);
                }
            }

            return error;
        }

        /// <summary>
        /// Walks up the type hierarchy and returns the non-public instance fields of the first type
        /// that has any field whose type is assignable to T; returns empty when no type in the chain has one.
        /// </summary>
        public static IEnumerable<FieldInfo> GetFieldInfos<T>(this Type type)
        {
            if (type == null)
            {
                return Enumerable.Empty<FieldInfo>();
            }
            var fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(x => typeof(T).IsAssignableFrom(x.FieldType))
                .ToList();

            if (!fields.Any())
            {
                // Recursion ends once BaseType is null, after object, and returns empty.
                return GetFieldInfos<T>(type.BaseType);
            }
            return fields;
        }

        /// <summary>
        /// The whole object is serialized into memory by its runtime type and then posted as raw
        /// bytes. A non-success HTTP status makes EnsureSuccessStatusCode throw
        /// HttpRequestException to the awaiting caller.
        /// </summary>
        public static async Task SendAnalyticAsync(object analytic, Uri uri, HttpMessageHandler handler)
        {
            // open the stream
            using (var protoStream = new MemoryStream())
            {
                // serialize the event 
                Serializer.NonGeneric.Serialize(protoStream, analytic);
                using (var content = new ByteArrayContent(protoStream.ToArray()))
                {
                    var client = new HttpClient(handler);
                    (await client.PostAsync(uri, content)).EnsureSuccessStatusCode();
                }
            }
        }
    }
}

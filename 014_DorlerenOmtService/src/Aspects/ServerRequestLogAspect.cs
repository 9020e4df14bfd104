/*
 * Logs outgoing server requests made through async methods. OnEntry works out a short endpoint
 * name from the request Uri found among the arguments and writes an info line. It then writes the
 * full argument list as JSON at debug level. It stores the endpoint name in MethodExecutionTag so
 * that OnTaskCompleted can tag the JSON result with the same name. That result is cut to at most
 * 9999 characters. Faulted and canceled tasks log no result.
 */
using Dorleren.Omt.Service.Shared.Aspects;
using Newtonsoft.Json;
using NLog;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Aspects
{
    [Serializable]
    [MulticastAttributeUsage(MulticastTargets.Method)]
    [HasInheritedAttribute]
    public class ServerRequestLogAspect : OnAsyncMethodBoundaryAspect
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private string m_methodName;

        /// <summary>
        /// Method executed at compile-time. This code is inserted in the
        /// <see
        ///     cref="M:PostSharp.Extensibility.IAspect.CompileTimeInitialize(System.Reflection.MethodBase,PostSharp.Extensibility.AspectInfo)" />
        /// method.
        /// </summary>
        /// <param name="method">Method to which the current aspect is applied.</param>
        /// <param name="aspectInfo">Reserved for future usage.</param>
        public override void CompileTimeInitialize(MethodBase method, AspectInfo aspectInfo)
        {
            var declaringType = method.DeclaringType;

            if (declaringType != null)
            {
                // Computed at weave time and kept with the aspect; when it stays null, OnEntry
                // returns early and logs nothing about the request.
                m_methodName = $"{declaringType.Name}.{method.Name}";
            }
        }

        /// <summary>
        /// https://www.postsharp.net/blog/post/Iterators-and-PostSharp-Aspects
        /// </summary>
        /// <param name="args"></param>
        public override void OnEntry(MethodExecutionArgs args)
        {
            if (m_methodName == null)
            {
                Logger.Info("Could not log server request. Method name is null");
                return;
            }

            var parameters = args.Method.GetParameters();
            var arguments = args.Arguments;

            StringBuilder sb = new StringBuilder();
            var endpointName = m_methodName;

            // The doubled braces leave a literal "{0}" for Logger.Info to fill with operationMsg.
            // With no Uri this gives "Client.SendAsync: request & response in debug log.". With a
            // Uri it gives "Client.SendAsync - /device/list: request & response in debug log.".
            var lookingForReplacementParameter = $"{m_methodName}{{0}}: request & response in debug log.";
            var operationMsg = string.Empty;
            var endpoint = GetRequestUri(parameters, arguments);
            if (endpoint != null && !string.IsNullOrEmpty(endpoint.ToString()))
            {
                var routeName = endpoint.AbsolutePath;
                // The prefix is matched case-insensitively and then cut off by its length. For
                // example, "/RCE/protobufapi/device/list" becomes "/device/list". Any other path
                // is kept whole as the endpoint name.
                if (routeName.StartsWith("/rce/protobufapi", StringComparison.OrdinalIgnoreCase))
                {
                    routeName = routeName.Remove(0, "/rce/protobufapi".Count());
                }

                endpointName = routeName;
                operationMsg = $" - {endpointName}";
            }

            // The tag is per call, so concurrent requests keep their own names until
            // OnTaskCompleted reads it back.
            args.MethodExecutionTag = endpointName;
            Logger.Info(lookingForReplacementParameter, operationMsg);
            sb.Append(endpointName + "(");

            for (var index = 0; index < arguments.Count; index++)
            {
                sb.AppendFormat("{0}: {1}", parameters[index].Name, JsonConvert.SerializeObject(arguments[index]));

                if (index < args.Arguments.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            sb.Append(")");
            Logger.Debug(sb.ToString());
        }

        /// <summary>
        /// Left empty so that no log entry is written for finished, faulted or canceled tasks.
        /// </summary>
        public override void OnTaskFinished(TaskStatus status, MethodExecutionArgs args)
        {
        }

        public override void OnTaskFaulted(MethodExecutionArgs args)
        {
        }

        public override void OnTaskCanceled(MethodExecutionArgs args)
        {
        }

        public override void OnTaskCompleted(MethodExecutionArgs args)
        {
            // Results whose type is not marked serializable are skipped entirely, not logged in
            // part.
            if (args.ReturnValue != null && args.ReturnValue.GetType().IsSerializable)
            {
                var resultString = JsonConvert.SerializeObject(args.ReturnValue);
                // Limits the debug entry to at most 9999 characters; a 12000-character JSON result
                // is logged as its first 9999 characters.
                var length = Math.Min(resultString.Count(), 9999);
                resultString = resultString.Substring(0, length);
                // Falls back to the method label if the tag is not a string.
                Logger.Debug((args.MethodExecutionTag as string ?? m_methodName) + ": " + resultString);
            }
        }

        /// <summary>
        /// Find the request Uri, using one of 3 methods in this priority
        /// 1) Any parameter that is a HttpRequestMessage, use it's requestUri
        /// 2) Any parameter that is a Uri, use that Uri
        /// 3) Any string parameter that parses as an absolute Uri
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Uri GetRequestUri(IEnumerable<ParameterInfo> parameters, Arguments args)
        {
            // Reuses the array from GetParameters without copying it; Position indexes into args
            // in the same order.
            var parameterList = parameters as IList<ParameterInfo> ?? parameters.ToList();
            // Types are compared exactly, so a parameter declared as a subclass of
            // HttpRequestMessage does not match.
            var hasHttpRequestMsg = parameterList.FirstOrDefault(x => x.ParameterType == typeof(HttpRequestMessage));

            if (hasHttpRequestMsg != null)
            {
                var request = args[hasHttpRequestMsg.Position] as HttpRequestMessage;
                // A null request argument does not stop the search; it falls through to the Uri
                // and string checks.
                if (request != null)
                {
                    return request.RequestUri;
                }
            }

            var hasUri = parameterList.FirstOrDefault(x => x.ParameterType == typeof(Uri));

            if (hasUri != null)
            {
                var request = args[hasUri.Position] as Uri;
                if (request != null)
                {
                    return request;
                }
            }

            // Only the first string parameter is tried. If it holds a relative path or plain text,
            // TryCreate fails and the method returns null, so the name stays the method label.
            var hasUriString = parameterList.FirstOrDefault(x => x.ParameterType == typeof(string));

            if (hasUriString != null)
            {
                var request = args[hasUriString.Position] as string;

                Uri urlRes;
                if (request != null && Uri.TryCreate(request, UriKind.Absolute, out urlRes))
                {
                    return urlRes;
                }
            }

            return null;
        }
    }
}

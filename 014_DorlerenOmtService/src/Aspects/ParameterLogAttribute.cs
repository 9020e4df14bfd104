/*
 * Logs each call to a method this aspect is attached to, at debug level. On entry it writes the
 * method label followed by each parameter name and its argument serialized to JSON. On success it
 * writes the return value as JSON when that value is not null. CompileTimeInitialize builds the
 * label once when the aspect is woven in, and OnEntry reads it on every call.
 */
using Newtonsoft.Json;
using NLog;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Dorleren.Omt.Service.Aspects
{
    [Serializable]
    [HasInheritedAttribute]
    public class ParameterLogAttribute : OnMethodBoundaryAspect
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private string m_methodName;

        public ParameterLogAttribute()
        {
            // Makes the aspect wrap the method call itself, so an iterator or async method logs
            // once per call rather than once for each state machine step.
            ApplyToStateMachine = false;
        }

        /// <summary>
        /// Method executed at compile-time. This code is inserted in the constructor of the target element.
        /// </summary>
        /// <param name="method">Method to which the current aspect is applied.</param>
        /// <param name="aspectInfo">Reserved for future usage.</param>
        public override void CompileTimeInitialize(MethodBase method, AspectInfo aspectInfo)
        {
            if (method.DeclaringType != null)
            {
                // Builds the label from the type name, not the full name, so "OrderService.Save"
                // looks the same in any namespace; it stays null when there is no declaring type.
                m_methodName = string.Format("{0}.{1}", method.DeclaringType.Name, method.Name);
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
                Logger.Info("Could not log parameters. Method name is null.");
            }

            var parameters = args.Method.GetParameters();
            var arguments = args.Arguments;
            var sb = new StringBuilder();
            sb.AppendFormat("Entered method: {0}(", m_methodName);

            for (var index = 0; index < arguments.Count; index++)
            {
                // For Save(int id, string name) called with (5, "a"), the loop yields "Entered
                // method: OrderService.Save(id: 5, name: "a")".
                sb.AppendFormat("{0}: {1}", parameters[index].Name, JsonConvert.SerializeObject(arguments[index]));

                if (index < args.Arguments.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            sb.Append(")");
            Logger.Debug(sb.ToString());
        }

        public override void OnSuccess(MethodExecutionArgs args)
        {
            // Void methods and null results write nothing here.
            if (args.ReturnValue != null)
            {
                Logger.Debug(JsonConvert.SerializeObject(args.ReturnValue));
            }
        }
    }
}

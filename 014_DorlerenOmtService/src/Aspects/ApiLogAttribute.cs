/*
 * Logs entry into each method the attribute is applied to. CompileTimeInitialize builds the
 * Type.Method name once and keeps it in the serialized aspect, and OnEntry writes it at debug
 * level on every call.
 */
using System;
using System.Reflection;
using NLog;
using PostSharp.Aspects;
using PostSharp.Extensibility;

namespace Dorleren.Omt.Service.Aspects
{
    [Serializable]
    [MulticastAttributeUsage(MulticastTargets.Method)]
    public class ApiLogAttribute : OnMethodBoundaryAspect
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private string m_methodName;

        public override void CompileTimeInitialize(MethodBase method, AspectInfo aspectInfo)
        {
            var type = method.DeclaringType;
            // DeclaringType can be null for a method that has no declaring type, which leaves the
            // name null.
            if (type != null)
            {
                m_methodName = $"{type.Name}.{method.Name}";
            }
        }

        public override void OnEntry(MethodExecutionArgs args)
        {
            // A null name here means compile-time setup found no declaring type.
            if (m_methodName == null)
            {
                Logger.Info("Could not log method entry. Method name is null.");
            }
            Logger.Debug("Entered method: {0}", m_methodName);
        }
    }
}

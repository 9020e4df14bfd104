/*
 * Records which woven methods an exception passed through by appending a tag to a list kept in the
 * exception's Data under a fixed key, so each aspected caller adds its own tag as the exception
 * propagates.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PostSharp.Aspects;
using PostSharp.Extensibility;

namespace Dorleren.Omt.Util.Aspects.Analytics
{
    /// <summary>
    ///     Annotate any exceptions thrown by a method so that they can be tagged when logged
    /// </summary>
    [MulticastAttributeUsage(MulticastTargets.Method)]
    [Serializable]
    public class AnalyzedExceptionAspect : OnMethodBoundaryAspect
    {
        private const string ErrorKey = "Dorleren.Omt.Util.Aspects.Analytics.ErrorKey";

        private string m_methodName;

        private string m_analyticTag;

        public string AnalyticErrorTag
        {
            // Without an explicit tag, the method name captured at build time is used.
            get { return m_analyticTag ?? m_methodName; }
            set { m_analyticTag = value; }
        }

        public override void CompileTimeInitialize(MethodBase method, AspectInfo aspectInfo)
        {
            m_methodName = method.Name;
            base.CompileTimeInitialize(method, aspectInfo);
        }

        public override void OnException(MethodExecutionArgs args)
        {
            // The list is created only once, so outer methods append to it rather than replace it.
            if(!args.Exception.Data.Contains(ErrorKey))
            {
                args.Exception.Data.Add(ErrorKey, new List<string>());
            }

            // If a non-list value already sits under the key, the cast yields null and no tag is
            // added.
            var keys = args.Exception.Data[ErrorKey] as List<string>;
            if(keys != null)
            {
                keys.Add(AnalyticErrorTag);
            }

            base.OnException(args);
        }
    }
}

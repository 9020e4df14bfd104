/*
 * Sends an analytic event to the OMT server after each method this PostSharp boundary aspect is
 * applied to. At build time the compile-time hooks record the class name, build the target URI
 * from Overrides.OmtBaseUrl plus the subclass's relative URI, and reject a class that does not
 * hold exactly one HttpMessageHandler field. At run time the handler field is looked up again.
 * OnExit then reads the handler from the instance, asks the subclass for the event object through
 * CreateAnalytic, and posts it without waiting. Each failure on that path is logged at Info level
 * and is not thrown to the caller.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NLog;
using PostSharp.Aspects;
using PostSharp.Extensibility;
using HttpContent = System.Net.Http.HttpContent;
using HttpMessageHandler = System.Net.Http.HttpMessageHandler;
using Version = System.Version;
#pragma warning disable SA1204 // StaticElementsMustAppearBeforeInstanceElements

namespace Dorleren.Omt.Service.Shared.Aspects
{
    /// <summary>
    /// Abstract aspect for sending analytic events to the OMT server.
    /// </summary>
    [Serializable]
    public abstract class AnalyticAspect : OnMethodBoundaryAspect
    {
        /// <summary>
        /// Class name for logging.
        /// </summary>
        protected string ClassLogName { get; private set; }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly string m_relativeUri;
        /// <summary>
        /// Set only by CompileTimeValidate through Uri.TryCreate. Unlike the handler field it is
        /// not marked NonSerialized, so the value resolved at build time is the one OnExit sends
        /// to.
        /// </summary>
        private Uri m_uri;

        /// <summary>
        /// Left out of the aspect's serialized state, so RuntimeInitialize resolves it again
        /// instead of carrying it over from build time.
        /// </summary>
        [NonSerialized]
        private FieldInfo m_httpHandlerField;

        /// <summary>
        /// Creates a new <see cref="AnalyticAspect"/>.
        /// </summary>
        /// <param name="relativeUri">Relative URI to send the analytics to.</param>
        protected AnalyticAspect(string relativeUri)
        {
            m_relativeUri = relativeUri;
        }

        /// <summary>
        /// Compile-time initialization.
        /// </summary>
        public override void CompileTimeInitialize(MethodBase method, AspectInfo aspectInfo)
        {
            var type = method.ReflectedType;
            ClassLogName = type != null ? type.FullName : "Unknown class";
            base.CompileTimeInitialize(method, aspectInfo);
        }

        /// <summary>
        /// Compile time aspect validation.
        /// </summary>
        public override bool CompileTimeValidate(MethodBase method)
        {
            var type = method.ReflectedType;
            var errorFormatString = "Analyzed class " + ClassLogName + " {0}";
            if (string.IsNullOrWhiteSpace(m_relativeUri))
            {
                throw new InvalidAnnotationException(string.Format(errorFormatString, "must provide a valid relative Uri."));
            }

            var baseUri = new Uri(Overrides.OmtBaseUrl);
            if (!Uri.TryCreate(baseUri, m_relativeUri, out m_uri))
            {
                throw new InvalidAnnotationException(string.Format(errorFormatString, "must provide a valid relative Uri."));
            }

            // Zero fields, or two or more, fail the build. This exactly-one rule lets
            // RuntimeInitialize take First() without having to choose.
            var fields = type.GetFieldInfos<HttpMessageHandler>().Count();
            if (fields != 1)
            {
                throw new InvalidAnnotationException(string.Format(errorFormatString, "must have exactly one HttpMessageHandler field."));
            }

            return base.CompileTimeValidate(method);
        }

        /// <summary>
        /// Runtime initialization of the aspect.
        /// </summary>
        public override void RuntimeInitialize(MethodBase method)
        {
            var type = method.ReflectedType;
            m_httpHandlerField = type.GetFieldInfos<HttpMessageHandler>().First();
            base.RuntimeInitialize(method);
        }

        /// <summary>
        /// Method executed after the body of the method is executed.
        /// </summary>
        public override void OnExit(MethodExecutionArgs args)
        {
            // Null for static methods, which have no object to read the handler field from.
            if (args.Instance == null)
            {
                Logger.Info("Failed to send analytic. Aspect instance was null for {0}.", ClassLogName);
                return;
            }

            var instance = args.Instance;
            // The 'as' cast gives null both when the field holds null and when its value is not an
            // HttpMessageHandler.
            var httpMessageHandler = m_httpHandlerField.GetValue(instance) as HttpMessageHandler;
            if (httpMessageHandler == null)
            {
                Logger.Info("Failed to send analytic. Could not obtain HTTP handler from {0}.", ClassLogName);
                return;
            }

            object analytic;
            try
            {
                // Subclass code may throw here. The exception is logged and the event dropped, so
                // the woven method still returns normally.
                analytic = CreateAnalytic(args);
            }
            catch (Exception e)
            {
                Logger.Info("Failed to send analytic. Failed to create the analytic object.", e);
                return;
            }

            if (analytic == null)
            {
                Logger.Info("Failed to send analytic. Analytic object is null.");
                return;
            }

            // Not awaited: the method returns before the request finishes, and only a faulted task
            // is logged, through the continuation. The early returns above skip base.OnExit.
            AnalyticUtil.SendAnalyticAsync(analytic, m_uri, httpMessageHandler)
                .ContinueWith(x => Logger.Info("Failed to send analytic. Could not send analytic to server.", x.Exception), TaskContinuationOptions.OnlyOnFaulted);
            base.OnExit(args);
        }

        /// <summary>
        /// Creates the analytic event to be sent.
        /// </summary>
        protected abstract object CreateAnalytic(MethodExecutionArgs args);
    }
}

using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Aspects;
using NLog;
using PostSharp.Aspects;

namespace Dorleren.Omt.Service.Analytics
{
    /// <summary>
    /// Sends an analytic about a device operation when the task of the annotated method ends: the
    /// operation is the annotated instance, the server is reached through its HttpMessageHandler
    /// field, as AnalyticAspect does for methods that are not async.
    /// </summary>
    [Serializable]
    public abstract class AsyncDeviceAnalyticAspect : OnAsyncMethodBoundaryAspect
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly string m_relativeUri;

        protected AsyncDeviceAnalyticAspect(string relativeUri)
        {
            m_relativeUri = relativeUri;
        }

        /// <summary>Creates the analytic event to send for the operation that ended with the status.</summary>
        protected abstract Task<object> CreateAnalyticAsync(Operation.IOperation operation, TaskStatus status, MethodExecutionArgs args);

        public override void OnTaskFinished(TaskStatus status, MethodExecutionArgs args)
        {
            var operation = args.Instance as Operation.IOperation;
            var handlerField = args.Instance?.GetType().GetFieldInfos<HttpMessageHandler>().FirstOrDefault();
            var handler = handlerField?.GetValue(args.Instance) as HttpMessageHandler;
            if (operation == null || handler == null)
            {
                Logger.Info("Failed to send analytic. No operation or HTTP handler on {0}.", args.Instance);
                return;
            }

            SendAsync(operation, status, args, handler)
                .ContinueWith(x => Logger.Info(x.Exception, "Failed to send analytic."), TaskContinuationOptions.OnlyOnFaulted);
        }

        private async Task SendAsync(Operation.IOperation operation, TaskStatus status, MethodExecutionArgs args, HttpMessageHandler handler)
        {
            var analytic = await CreateAnalyticAsync(operation, status, args);
            if (analytic != null)
            {
                await AnalyticUtil.SendAnalyticAsync(analytic, new Uri(new Uri(Overrides.OmtBaseUrl), m_relativeUri), handler);
            }
        }

        public override void OnTaskFaulted(MethodExecutionArgs args)
        {
        }

        public override void OnTaskCompleted(MethodExecutionArgs args)
        {
        }

        public override void OnTaskCanceled(MethodExecutionArgs args)
        {
        }
    }
}

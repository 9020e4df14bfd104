/*
 * Waits for the finishing phase of a software update and reports the outcome as UpdateData. The
 * constructor checks its two dependencies, stores them and calls the inherited Start. OnRunAsync
 * first waits for every software or sync operation in the config, except the required-software
 * one, and for a minimum display time. After that it looks at the required-software operation, if
 * there is one. If any phase is still unfinished, it returns just that token. If the result is not
 * Complete, it returns that status with the token. In every other case it returns an empty
 * UpdateData.
 */
using Dorleren.Omt.Express.UI.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Express.UI.Updates.Software
{
    public class FinalizingSoftwareViewModel : AsyncCompletable<UpdateData>
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly UpdateConfig m_config;
        private readonly IOperationService m_operationService;

        public FinalizingSoftwareViewModel(UpdateConfig config, IOperationService operationService)
        {
            if (config == null) throw new ArgumentNullException(nameof(config));
            if (operationService == null) throw new ArgumentNullException(nameof(operationService));

            m_config = config;
            m_operationService = operationService;

            Start();
        }

        protected override async Task<UpdateData> OnRunAsync(CancellationToken token)
        {
            // The delay is added to the awaited set, so the page stays up for at least this long
            // even when no operations are waited on. Cancelling the token also ends the WhenAll
            // with a cancellation.
            var minTime = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);
            var operationTasks = new List<Task>();

            // A null Tokens collection is treated as empty, so the lookup and the loop below do
            // not throw.
            var tokens = m_config.Tokens ?? Enumerable.Empty<OperationToken>();
            
            // The required-software token is kept apart. The loop skips it, and it is checked only
            // after all the other waits have finished.
            var importantSoftwareToken = tokens.FirstOrDefault(x => x.Type == OperationType.RequiredSoftwareUpdate);

            foreach(var operationToken in tokens.Where(x => x.Type != OperationType.RequiredSoftwareUpdate))
            {
                // Only token types for which IsSoftwareOrSync returns true get a completion wait.
                // All other types are skipped.
                if(operationToken.Type.IsSoftwareOrSync())
                {
                    OperationsRequest request = new OperationsRequest(operationToken);
                    operationTasks.Add(m_operationService.WhenCompleteAsync(request));
                }
            }

            operationTasks.Add(minTime);
            await Task.WhenAll(operationTasks);
            
            // only check the important software status if we sent a request
            if (importantSoftwareToken != OperationToken.Empty)
            {
                var updateImportantSoftwareRequest = new OperationRequest { Token = importantSoftwareToken };

                // The result request is started before the status query, so it is already running
                // while the status is read. It is awaited only when no phase is still in progress.
                var task = this.m_operationService.GetImportantSoftwareResultAsync(updateImportantSoftwareRequest);
                var request = new GetOperationStatusesRequest { Tokens = new List<OperationToken> { importantSoftwareToken } };
                var response = this.m_operationService.GetOperationStatuses(request);
                var status = response.OperationStatuses.FirstOrDefault(x => x.Token == importantSoftwareToken);

                // If any phase has Completed below Total (for example 3 of 5), the result task is
                // never awaited, and only the token is returned.
                if (status != null &&
                    status.PhaseProgresses.Any(x => x.Completed < x.Total))
                {
                    return new UpdateData { OperationToken = importantSoftwareToken };
                }

                var result = await task;

                // A status other than Complete is passed on together with the token that the
                // result carries.
                if (result.UpdateStatus != Service.Operation.Software.UpdateSoftwareStatus.Complete)
                {
                    return new UpdateData { UpdateSoftwareStatus = result.UpdateStatus, OperationToken = result.Token };
                }

            }

            // Reached when there is no required-software token to check, or when its update
            // finished as Complete.
            return new UpdateData();
        }
    }
}

/*
 * Entry point for hunting audio requests, run as one shared service instance that may handle calls
 * concurrently. Each Start method checks its request and builds an operation request with no
 * progress sink. It then creates the operation through an injected factory, hands it to the
 * operation manager under the device's UnitID, and records its token. The Get and WhenComplete
 * methods accept only tokens recorded here and return the manager's task for them. Callers
 * therefore start an operation first and then await its result with the returned token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Hunting
{
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class HuntingService : IHuntingService
    {
        /// <summary>
        /// Name of the slot configuration JSON, read from the device's hunting audio directory.
        /// </summary>
        public static readonly string ConfigFileName = "express-audio-config.json";

        private readonly IOperationManager m_operationManager;
        private readonly Func<EnumerateAudioOperationRequest, EnumerateAudioOperation> m_enumerateFactory;
        private readonly Func<WriteAudioOperationRequest, WriteAudioOperation> m_writeFactory;
        /// <summary>
        /// Tokens issued by this instance for both kinds of operation; entries are only added,
        /// never removed.
        /// </summary>
        private readonly List<OperationToken> m_huntingTokens = new List<OperationToken>();
        
        public HuntingService(
            IOperationManager operationManager, 
            Func<EnumerateAudioOperationRequest,EnumerateAudioOperation> enumerateFactory, 
            Func<WriteAudioOperationRequest, WriteAudioOperation> writeFactory)
        {
            if (operationManager == null)
            {
                throw new ArgumentNullException("operationManager");
            }

            if (enumerateFactory == null)
            {
                throw new ArgumentNullException("enumerateFactory");
            }

            if (writeFactory == null)
            {
                throw new ArgumentNullException("writeFactory");
            }

            m_operationManager = operationManager;
            m_enumerateFactory = enumerateFactory;
            m_writeFactory = writeFactory;
        }

        public StartOperationResponse StartAudioEnumeration(EnumerateAudioRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            
            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can not be null");
            }

            EnumerateAudioOperationRequest operationRequest =
                new EnumerateAudioOperationRequest(request.Device, request.Software, request.DefaultAudioName, null);

            EnumerateAudioOperation operation = m_enumerateFactory(operationRequest);
            
            m_operationManager.StartOperation(request.Device.UnitID, operation);
            m_huntingTokens.Add(operation.Token);

            return new StartOperationResponse(operation.Token);
        }

        public Task<EnumerateAudioResponse> GetAudioEnumerationAsync(OperationRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            // Tokens from either Start method pass this check; the result type is left to the
            // manager's GetTask.
            if (!m_huntingTokens.Contains(request.Token))
            {
                // These methods are not async, so a bad request throws straight to the caller
                // rather than faulting the returned task.
                throw new InvalidOperationException("Invalid operation token.");
            }

            return m_operationManager.GetTask<EnumerateAudioResponse>(request.Token);
        }

        public StartOperationResponse StartWriteAudio(WriteAudioRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can not be null");
            }

            if (request.AudioFile == null)
            {
                throw new ArgumentException("request.AudioFile can not be null");
            }
            
            // Exactly one source is required, because the two tests are compared with each other.
            // A path with no download (false vs true) passes, while both set (false vs false) or
            // neither set (true vs true) throws.
            if(string.IsNullOrEmpty(request.ComputerPath) == (request.SourceDownload == null))
            {
                throw new ArgumentException("Either the computerPath XOR the sourceUrl must be populated.");
            }

            // The whole request is wrapped, with no progress sink.
            WriteAudioOperationRequest operationRequest = new WriteAudioOperationRequest(request, null);

            WriteAudioOperation operation = m_writeFactory(operationRequest);

            m_operationManager.StartOperation(request.Device.UnitID, operation);
            m_huntingTokens.Add(operation.Token);

            return new StartOperationResponse(operation.Token);
        }

        public Task<WriteAudioResponse> GetWriteAudioResultAsync(OperationRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (!m_huntingTokens.Contains(request.Token))
            {
                throw new InvalidOperationException("Invalid operation token.");
            }

            return m_operationManager.GetTask<WriteAudioResponse>(request.Token);
        }

        public Task WhenCompleteAsync(OperationsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            List<Task> tasks = new List<Task>();

            IEnumerable<OperationToken> tokens = request.Tokens;
            // A null token list counts as empty, and Task.WhenAll over no tasks completes at once.
            foreach (OperationToken token in tokens ?? Enumerable.Empty<OperationToken>())
            {
                if (!m_huntingTokens.Contains(token))
                {
                    // Any unknown token throws before a task is returned, even if earlier tokens
                    // were valid.
                    throw new InvalidOperationException("Invalid operation token.");
                }

                tasks.Add(m_operationManager.GetTask(token));
            }

            return Task.WhenAll(tasks);
        }
    }
}

/*
 * Session-bound WCF contract for two audio operations, enumerating and writing. Each Start call
 * returns a start response, and the matching Get call takes an OperationRequest and returns that
 * operation's result. WhenCompleteAsync waits on a set of operations.
 */
using System.Threading.Tasks;
using System.ServiceModel;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Hunting
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IHuntingService
    {
        [OperationContract]
        StartOperationResponse StartAudioEnumeration(EnumerateAudioRequest request);

        [OperationContract]
        Task<EnumerateAudioResponse> GetAudioEnumerationAsync(OperationRequest request);

        [OperationContract]
        StartOperationResponse StartWriteAudio(WriteAudioRequest request);

        [OperationContract]
        Task<WriteAudioResponse> GetWriteAudioResultAsync(OperationRequest request);

        [OperationContract]
        Task WhenCompleteAsync(OperationsRequest request);
    }
}

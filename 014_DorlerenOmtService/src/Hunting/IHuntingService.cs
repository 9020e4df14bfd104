using System.Threading.Tasks;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Hunting
{
    /// <summary>
    /// Audio enumeration and writing run as operations: start one, then fetch its result by
    /// operation.
    /// </summary>
    public interface IHuntingService
    {
        StartOperationResponse StartAudioEnumeration(EnumerateAudioRequest request);

        Task<EnumerateAudioResponse> GetAudioEnumerationAsync(OperationRequest request);

        StartOperationResponse StartWriteAudio(WriteAudioRequest request);

        Task<WriteAudioResponse> GetWriteAudioResultAsync(OperationRequest request);

        /// <summary>
        /// Completes when the given operations finish.
        /// </summary>
        Task WhenCompleteAsync(OperationsRequest request);
    }
}

using System.ServiceModel;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Hunting
{
  /// <summary>
  /// Operations follow this order: start, then one WhenCompleteAsync, then the result fetch. Unlike
  /// IDlcService, this contract offers no cancel or acknowledge call. Only the write result
  /// declares NotEnoughSpaceFault, and WhenCompleteAsync here declares ServiceFault alone.
  /// </summary>
  [ServiceContract(SessionMode = SessionMode.Required)]
  public interface IHuntingService
  {
    // This method is designed to be followed by WhenCompleteAsync. It will return as soon as
    // the necessary resources are acquired and the operation may proceed.
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    StartOperationResponse StartAudioEnumeration(EnumerateAudioRequest request);


    // This method is designed to be followed by a single call to WhenCompleteAsync.
    // It must not be called until the response to that call is received.
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    Task<EnumerateAudioResponse> GetAudioEnumerationAsync(OperationRequest request);

    // This method is designed to be followed by WhenCompleteAsync. It will return as soon as
    // the necessary resources are acquired and the operation may proceed.
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    StartOperationResponse StartWriteAudio(WriteAudioRequest request);

    // This method is designed to be followed by a single call to WhenCompleteAsync.
    // It must not be called until the response to that call is received.
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    [FaultContract(typeof(NotEnoughSpaceFault))]
    Task<WriteAudioResponse> GetWriteAudioResultAsync(OperationRequest request);

    // This method does not return until the designated operations are complete.
    // It is the callers responsibility to determine if the individual operations
    // had success.
    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    Task WhenCompleteAsync(OperationsRequest request);
  }
}

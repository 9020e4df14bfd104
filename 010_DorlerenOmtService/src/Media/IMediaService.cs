/*
 * Session-based WCF contract for media settings. Clients read and replace the list of media
 * directories and read the supported media types, each returned as a list of strings. Failures
 * reach the client as ServiceFault.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Faults;

namespace Dorleren.Omt.Service.Media
{
  [ServiceContract(SessionMode = SessionMode.Required)]
  public interface IMediaService
  {
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task<List<string>> GetMediaDirectoriesAsync(MediaServiceRequest request);

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task SetMediaDirectoriesAsync(UpdateDirectoriesRequest request);

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task<List<string>> GetSupportedMediaTypesAsync(MediaServiceRequest request);
  }
}

/*
 * WCF contract for the download service; its binding must support sessions because SessionMode is
 * Required. Clients start a download asynchronously and await its response, cancel one download or
 * all of them, set a priority, set a schedule, and read or change download settings. Each
 * operation can report failure to the client as a ServiceFault.
 */
using System.ServiceModel;
using System.Threading.Tasks;

using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Download
{
  /// <summary>
  /// These known types let WCF serialize Downloadable, DownloadFile, DownloadHosts and UpdateKey
  /// when they appear in place of a declared base or interface type.
  /// </summary>
  [ServiceContract(SessionMode = SessionMode.Required)]
  [ServiceKnownType (typeof (Downloadable))]
  [ServiceKnownType (typeof (DownloadFile))]
  [ServiceKnownType (typeof (DownloadHosts))]
  [ServiceKnownType (typeof (UpdateKey))]
  public interface IDownloadService
  {
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task<DownloadResponse> DownloadAsync(DownloadRequest request);

    [OperationContract]
    [FaultContract (typeof (ServiceFault))]
    DownloadCancellationResponse CancelDownload (DownloadCancellationRequest request);

    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    DownloadCancellationResponse CancelAllDownloads();

    [OperationContract]
    [FaultContract (typeof (ServiceFault))]
    void SetDownloadPriority (DownloadPriority priority);

    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    Task SetDownloadScheduleAsync(DownloadScheduleRequest request);

    [OperationContract]
    [FaultContract(typeof(ServiceFault))]
    Task<DownloadSettingsResponse> GetDownloadSettingsAsync();

    /// <summary>
    /// This is the only operation in this contract that can also fault with InvalidOperationFault.
    /// </summary>
    [OperationContract]
    [FaultContract (typeof (InvalidOperationFault))]
    [FaultContract (typeof (ServiceFault))]
    Task SetDownloadSettingsAsync (DownloadSettingsRequest request);
  }
}

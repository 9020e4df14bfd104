/*
 * Session-bound WCF contract that reads and replaces the list of media directories and lists the
 * supported media types.
 */
namespace Dorleren.Omt.Service.Media
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.ServiceModel;

    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IMediaService
    {
        [OperationContract]
        Task<List<string>> GetMediaDirectoriesAsync(MediaServiceRequest request);

        /// <summary>
        /// Returns no data, so the new list is read back through GetMediaDirectoriesAsync.
        /// </summary>
        [OperationContract]
        Task SetMediaDirectoriesAsync(UpdateDirectoriesRequest request);

        [OperationContract]
        Task<List<string>> GetSupportedMediaTypesAsync(MediaServiceRequest request);
    }
}

namespace Dorleren.Omt.Service.Media
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IMediaService
    {
        /// <summary>
        /// Reading and writing use different request types: MediaServiceRequest to read,
        /// UpdateDirectoriesRequest to write.
        /// </summary>
        Task<List<string>> GetMediaDirectoriesAsync(MediaServiceRequest request);

        Task SetMediaDirectoriesAsync(UpdateDirectoriesRequest request);

        Task<List<string>> GetSupportedMediaTypesAsync(MediaServiceRequest request);
    }
}

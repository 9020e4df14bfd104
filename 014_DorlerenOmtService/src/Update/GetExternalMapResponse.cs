using System.Runtime.Serialization;
using Networking.Omt.Dto.MapUpdateService;

namespace Dorleren.Omt.Service.Update
{
    [DataContract]
    public class GetExternalMapResponse : IExtensibleDataObject
    {
        /// <summary>
        ///     Relevant info about the map update.
        /// </summary>
        [DataMember(Order = 0, Name = nameof(MapUpdateInfo))]
        private readonly MapUpdateInfo m_mapUpdateInfo;


        /// <summary>
        ///     Details of the download, including ServerInfo.
        /// </summary>
        [DataMember(Order = 1, Name = nameof(DownloadDetails))]
        private readonly DownloadedDetailsResponse m_downloadDetails;


        public MapUpdateInfo MapUpdateInfo => m_mapUpdateInfo;


        public DownloadedDetailsResponse DownloadDetails => m_downloadDetails;


        /// <summary>
        ///     IMPLEMENTATION OF IExtensibleDataObject INTERFACE
        /// </summary>
        /// <remarks>
        ///     WARNING -- DO NOT EDIT UNLESS YOU ARE VERY SURE ABOUT WHAT YOU ARE DOING!!!
        ///     
        ///     A good reason to do so would be if you would like to pass data around between versions of the
        ///     dataContract classes without them having matching members. This is predominantly done by classes in this
        ///     and some other of our DLLs; do not add this lightly and do not remove either! This is for internal use 
        ///     within our lifecycle components. For reference, see
        ///     http://msdn.microsoft.com/en-us/library/ms731083.aspx
        /// </remarks>
        public ExtensionDataObject ExtensionData { get; set; }


        public GetExternalMapResponse(MapUpdateInfo mapUpdateInfo, DownloadedDetailsResponse downloadDetails)
        {
            m_mapUpdateInfo = mapUpdateInfo;
            m_downloadDetails = downloadDetails;
        }
    }
}

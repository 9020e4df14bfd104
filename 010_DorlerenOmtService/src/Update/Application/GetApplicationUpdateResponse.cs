using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Update.Application
{
    /// <summary>
    /// A response for a <see cref="GetApplicationUpdateRequest"/>
    /// </summary>
    [DataContract]
    [KnownType(typeof(ApplicationUpdate))]
    public class GetApplicationUpdateResponse
    {
        [DataMember(Order = 0, Name = "Update")]
        private readonly IApplicationUpdate m_update;

        /// <summary>
        /// If a new version of the application is available, this will be a valid <see cref="IApplicationUpdate"/>,
        /// otherwise it will be <c>null</c> if no updates are available or unable to get a response.
        /// </summary>
        public IApplicationUpdate Update { get { return m_update; } }

        /// <summary>
        /// Instantiate a new response
        /// </summary>
        /// <param name="update">If a new version of the application is available, this will be a valid <see cref="IApplicationUpdate"/>,
        /// otherwise it will be <c>null</c> if no updates are available or unable to get a response.</param>
        public GetApplicationUpdateResponse(IApplicationUpdate update)
        {
            // Null is accepted and means no update is available.
            m_update = update;
        }
    }
}

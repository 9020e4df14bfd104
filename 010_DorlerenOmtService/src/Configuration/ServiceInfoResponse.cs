using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Configuration
{
    /// <summary>
    /// Carries the identifier of this PC installation. The value is stored as given, including
    /// Guid.Empty.
    /// </summary>
    [DataContract]
    public class ServiceInfoResponse
    {
        /// <summary>
        /// PC installation identifier
        /// </summary>
        [DataMember(Order = 0, Name = "InstallationGuid")]
        private readonly Guid m_installationGuid;

        /// <summary>
        /// Gets the PC installation identifier
        /// </summary>
        public Guid InstallationGuid
        {
            get { return m_installationGuid; }
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ServiceInfoResponse"/> class
        /// </summary>
        /// <param name="installationGuid">PC Installation Guid</param>
        public ServiceInfoResponse(Guid installationGuid)
        {
            m_installationGuid = installationGuid;
        }
    }
}

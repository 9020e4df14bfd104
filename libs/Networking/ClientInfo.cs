/*
 * Carries the caller's identity as get-only values set once by the constructor, so a ClientInfo
 * cannot change after it is made.
 */
using System;

namespace Networking
{
    /// <summary>
    /// Who is calling: the values that NetworkingModule.GetInstance is given, sent with every
    /// request.
    /// </summary>
    public class ClientInfo
    {
        /// <summary>
        /// Arguments are stored as given with no checks, so a null string or Version stays null.
        /// </summary>
        public ClientInfo(Guid installationGuid, Guid sessionId, string clientName, Version version, string applicationName, string platform, string countryCode)
        {
            InstallationGuid = installationGuid;
            SessionId = sessionId;
            ClientName = clientName;
            Version = version;
            ApplicationName = applicationName;
            Platform = platform;
            CountryCode = countryCode;
        }

        public Guid InstallationGuid { get; }
        public Guid SessionId { get; }
        public string ClientName { get; }
        public Version Version { get; }
        public string ApplicationName { get; }
        public string Platform { get; }
        public string CountryCode { get; }
    }
}

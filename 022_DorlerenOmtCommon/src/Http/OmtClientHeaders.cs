namespace Dorleren.Omt.Common.Http
{
    /// <summary>
    /// HTTP request header names that identify a client. Client header names begin
    /// with "Dorleren-Client" to identify OMT-specific client properties.
    /// </summary>
    public static class OmtClientHeaders
    {
        /// <summary>
        /// Values sent in these headers fill the matching client properties of a request.
        /// </summary>
        public const string ClientLocaleCode = "Dorleren-Client-LocaleCode";
        public const string ClientName = "Dorleren-Client-Name";
        public const string ClientPlatform = "Dorleren-Client-Platform";
        public const string ClientPlatformVersion = "Dorleren-Client-Platform-Version";
        public const string ClientPlatformVersionRevision = "Dorleren-Client-Platform-Version-Revision";
        public const string ClientVersion = "Dorleren-Client-Version";

        /// <summary>
        /// This one lacks the "Dorleren-Client" prefix because it names the service version, not a
        /// client property.
        /// </summary>
        public const string ServiceVersion = "OMT-Service-Version";
    }
}

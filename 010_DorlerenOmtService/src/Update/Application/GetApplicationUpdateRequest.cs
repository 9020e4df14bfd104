using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Update.Application
{
    /// <summary>
    /// Get an application update request
    /// </summary>
    public class GetApplicationUpdateRequest
    {
        /// <summary>
        /// The current locale of the application. Providing this will allow the services API to determine the release
        /// notes and other L10NR information
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Name of the application
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// The currently installed version of the application.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The <see cref="RequestCacheLevel"/> to use.
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }
}

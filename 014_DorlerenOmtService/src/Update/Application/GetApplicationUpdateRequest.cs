/*
 * Settable request for an application update check: locale, application name, version and a cache
 * level.
 */
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Update.Application
{
	public class GetApplicationUpdateRequest
	{
		public string Locale { get; set; }
		public string ApplicationName { get; set; }
		public string Version { get; set; }
		public RequestCacheLevel CacheLevel { get; set; }
	}
}

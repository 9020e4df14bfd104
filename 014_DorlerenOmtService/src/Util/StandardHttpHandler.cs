/*
 * An HttpClientHandler that stamps every outgoing request with client identity headers, Windows
 * platform and version headers, and a user agent. Where the OS supports it, it also adds gzip and
 * deflate accept-encoding. The constructor validates and stores the identity values, and SendAsync
 * adds the headers before handing the request to the base handler.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace Dorleren.Omt.Service.Util
{
	public sealed class StandardHttpHandler : HttpClientHandler
	{
		/// <summary>
		/// Client name, user agent, version and client id must be non-blank, or an
		/// ArgumentException is thrown. sessionId is accepted as given.
		/// </summary>
		public StandardHttpHandler(string clientName, string userAgent, string version, string clientId, string sessionId)
		{
			if (string.IsNullOrWhiteSpace(clientName))
			{
				throw new ArgumentException("clientName can not be empty");
			}

			if (string.IsNullOrWhiteSpace(userAgent))
			{
				throw new ArgumentException("userAgent can not be empty");
			}

			if (string.IsNullOrWhiteSpace(version))
			{
				throw new ArgumentException("clientVersion can not be empty");
			}

			if (string.IsNullOrWhiteSpace(clientId))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(clientId));
			}

			m_clientName = clientName;
			m_userAgent = userAgent;
			m_clientVersion = version;
			// The client id header value is always upper case.
			m_clientId = clientId.ToUpperInvariant();
			m_sessionId = sessionId;

			// SupportsAutomaticDecompression returns true if the operating
			// system supports automatic decompression. Handling decompression
			// for those that don't isn't worth the effort.
			if (SupportsAutomaticDecompression)
			{
				AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			}
		}

		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			request.Headers.Add("Dorleren-Client-Name", m_clientName);
			request.Headers.Add("Dorleren-Client-Version", m_clientVersion);
			request.Headers.Add("X-dorleren-client-id", m_clientId);
			request.Headers.Add("Dorleren-Client-Platform", "windows");

			var osVersion = Environment.OSVersion;
			var version = osVersion.Version;
			// The value is major times 100 plus minor: version 6.1 gives 601, and 10.0 gives 1000.
			var platfromVersion = version.Major * 100 + version.Minor;
			request.Headers.Add("Dorleren-Client-Platform-Version", platfromVersion.ToString(CultureInfo.InvariantCulture));

			var servicePack = osVersion.ServicePack;
			if (string.IsNullOrEmpty(servicePack))
			{
				servicePack = "0";
			}
			else if (servicePack.StartsWith("Service Pack"))
			{
				// "Service Pack 3" becomes "3" by dropping the 13-character prefix. Other
				// non-empty strings are sent unchanged.
				servicePack = servicePack.Substring(13);
			}

			request.Headers.Add("Dorleren-Client-Platform-Version-Revision", servicePack);

			// Send uniqie user agent
			request.Headers.Add("User-Agent", m_userAgent);

			// Only include accept-encoding if automatic decompression is supported.
			// Without this check unhandled 'deflate' requests were observed on XP.
			if (SupportsAutomaticDecompression)
			{
				// Accept-Encoding is advertised under the same condition that enabled
				// AutomaticDecompression in the constructor, so compressed replies are only
				// requested when the handler will unpack them.
				request.Headers.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("gzip"));
				request.Headers.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("deflate"));
			}
			return base.SendAsync(request, cancellationToken);
		}

		private readonly string m_clientName;
		private readonly string m_userAgent;
		private readonly string m_clientVersion;
		private readonly string m_clientId;
		private readonly string m_sessionId;
	}
}

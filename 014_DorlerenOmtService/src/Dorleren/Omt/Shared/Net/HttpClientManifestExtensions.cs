using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Shared.Net
{
    public static class HttpClientManifestExtensions
    {
        /// <summary>
        /// Reads a download manifest: an XML document whose root holds one element per file, each with its RelativeUrl,
        /// MD5 and SizeInBytes. A relative manifest URL is read from the first of the hosts. Each file becomes a
        /// downloadable of the update, fetched from the hosts (else from the manifest's host).
        /// </summary>
        public static async Task<IReadOnlyList<IDownloadable>> DownloadManifestAsync(this HttpClient client, Uri manifestUrl, IUpdateKey updateKey, IDownloadHosts hosts)
        {
            var url = manifestUrl.IsAbsoluteUri ? manifestUrl : new Uri(hosts.AllHosts.First(), manifestUrl);
            var manifest = XDocument.Parse(await client.GetStringAsync(url).ConfigureAwait(false));
            return manifest.Root.Elements()
                .Select(file => (IDownloadable)new Downloadable(
                    updateKey,
                    new Uri((string)file.Element("RelativeUrl"), UriKind.RelativeOrAbsolute),
                    manifestUrl,
                    hosts ?? new DownloadHosts(new Uri(url.GetLeftPart(UriPartial.Authority))),
                    (string)file.Element("MD5"),
                    (long?)file.Element("SizeInBytes")))
                .ToList();
        }
    }
}

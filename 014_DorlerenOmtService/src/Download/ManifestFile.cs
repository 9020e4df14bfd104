/*
 * Immutable entry for one file listed in a manifest: a relative URL, an MD5 and an optional size.
 */
using System;
using NLog;

namespace Dorleren.Omt.Service.Download
{
    public class ManifestFile : IManifestFile
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Uri m_relativeUrl;
        private readonly string m_md5;
        private readonly long? m_size;

        public Uri RelativeUrl
        {
            get { return m_relativeUrl; }
        }
        public string Md5
        {
            get { return m_md5; }
        }
        public long? Size
        {
            get { return m_size; }
        }

        public ManifestFile(Uri url, string md5, long? size)
        {
            if (url == null)
            {
                throw new ArgumentNullException("url");
            }

            // An absolute URL loses its scheme, host and port, keeping only the path and query, so
            // every stored URL is relative. A URL that is already relative is stored unchanged.
            if (url.IsAbsoluteUri)
            {

                // remove host portion of download url if supplied
                m_relativeUrl = new Uri(url.PathAndQuery, UriKind.Relative);
            }
            else
            {
                m_relativeUrl = url;
            }
            m_size = size;
            // Lowercases the checksum and strips hyphens, the same way Downloadable does, so the
            // two compare consistently. For example, "0A-FF" becomes "0aff".
            m_md5 = md5 == null ?
                null :
                md5.ToLower().Replace("-", "");  // remove "-" from MD5 checksums so it is checksum base 16 and lower case
        }
    }
}

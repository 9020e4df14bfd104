/*
 * Holds one manifest entry as a URL relative to its host, plus an optional MD5 and size. A null
 * URL throws.
 */
using System;
using NLog;

namespace Dorleren.Omt.Service.Download
{
    // NOTE!!!!!!!! this is protected with a lot of try-catches. If you change this class, think twice and check the callers.
    public class ManifestFile : IManifestFile
    {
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
                throw new ArgumentNullException(nameof(url));
            }
            // An absolute URL is cut down to its path and query, dropping the scheme and host. A
            // relative URL is kept unchanged.
            if (url.IsAbsoluteUri)
            {
                m_relativeUrl = new Uri(url.PathAndQuery, UriKind.Relative);
            }
            else
            {
                m_relativeUrl = url;
            }
            m_size = size;
            // The MD5 is lowercased with its dashes stripped, the same way Downloadable does it,
            // so hashes from either class compare equal as text.
            m_md5 = md5 != null ? md5.ToLower().Replace("-", "") : null;
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}

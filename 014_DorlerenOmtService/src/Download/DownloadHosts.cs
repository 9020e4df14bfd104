/*
 * Builds two ordered host lists, one for foreground and one for background transfers. Each list
 * starts with its primary host and is followed by the shared failover hosts. Hosts can come from a
 * service DTO, where each URL string is validated and dropped if it is blank or malformed, or from
 * Uri values passed in directly. The private lists are the data-contract members, so they are what
 * serialization stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using NLog;

namespace Dorleren.Omt.Service.Download
{
    [DataContract]
    public class DownloadHosts : IDownloadHosts
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the stored list itself rather than a copy, so callers that modify it change this
        /// object.
        /// </summary>
        public IList<Uri> ForegroundHosts
        {
            get
            {
                return m_foregroundHosts;
            }
        }

        public IList<Uri> BackgroundHosts
        {
            get
            {
                return m_backgroundHosts;
            }
        }

        /// <summary>
        /// Builds a new list on every call: the foreground hosts, then the background hosts, with
        /// no de-duplication. For example, foreground [A, C] and background [B, A, C] give [A, C,
        /// B, A, C].
        /// </summary>
        public IList<Uri> AllHosts
        {
            get
            {
                var foregroundHosts = m_foregroundHosts ?? new List<Uri>();
                var backgroundHosts = m_backgroundHosts ?? new List<Uri>();
                return foregroundHosts.Concat(backgroundHosts).ToList();
            }
        }

        private static Uri GetForegroundUri(Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.DownloadHosts hosts)
        {
            if (hosts == null)
            {
                throw new ArgumentNullException("hosts");
            }

            return MakeUri(hosts.ForegroundPrimaryHost);
        }

        private static Uri GetBackgroundUri(Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.DownloadHosts hosts)
        {
            if (hosts == null)
            {
                throw new ArgumentNullException("hosts");
            }

            return MakeUri(hosts.BackgroundPrimaryHost);
        }

        private static IEnumerable<Uri> GetFailoverUris(Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.DownloadHosts hosts)
        {
            var failoverHosts = hosts.FailoverHosts;
            return (failoverHosts ?? Enumerable.Empty<string>()).Select(MakeUri);
        }

        /// <summary>
        /// Turns invalid input into null instead of throwing, so one bad host string does not fail
        /// the whole DTO. The constructor later skips these nulls.
        /// </summary>
        private static Uri MakeUri(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                Logger.Warn("Host URI is empty. Ignoring.");
                return null;
            }

            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return new Uri(url);
            }

            Logger.Warn("Host URI " + url + " is not well-formed. Ignoring.");
            return null;
        }

        [DataMember(Order = 0, Name = "ForegroundHosts")]
        readonly List<Uri> m_foregroundHosts = new List<Uri>();
        [DataMember(Order = 1, Name = "BackgroundHosts")]
        readonly List<Uri> m_backgroundHosts = new List<Uri>();

        /// <summary>
        /// Arguments are evaluated left to right, so a null DTO makes GetForegroundUri throw before
        /// GetFailoverUris dereferences it.
        /// </summary>
        public DownloadHosts(Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.DownloadHosts hosts)
            : this(GetForegroundUri(hosts), GetBackgroundUri(hosts), GetFailoverUris(hosts))
        {
        }

        public DownloadHosts(Uri foregroundHost, Uri backgroundHost, IEnumerable<Uri> failoverHosts)
        {
            // Failover hosts go into both lists first, in their given order. Null entries and a
            // null sequence are skipped.
            foreach (var failoverHost in (failoverHosts ?? Enumerable.Empty<Uri>()))
            {
                if (null != failoverHost)
                {
                    m_foregroundHosts.Add(failoverHost);
                    m_backgroundHosts.Add(failoverHost);
                }
            }

            if (null != foregroundHost)
            {
                // Removes any failover entry equal to the primary before putting the primary at
                // the front, so the primary is not listed twice. For example, foreground A with
                // failovers [A, C] gives [A, C].
                m_foregroundHosts.RemoveAll(x => x == foregroundHost);
                m_foregroundHosts.Insert(0, foregroundHost);
            }

            if (null != backgroundHost)
            {
                m_backgroundHosts.RemoveAll(x => x == backgroundHost);
                m_backgroundHosts.Insert(0, backgroundHost);
            }
        }

        /// <summary>
        /// Single-host form: the same URI becomes the only entry in both lists.
        /// </summary>
        public DownloadHosts(Uri uri)
        {
            if (null == uri)
            {
                throw new ArgumentNullException("uri");
            }

            m_foregroundHosts.Add(uri);
            m_backgroundHosts.Add(uri);
        }
    }
}

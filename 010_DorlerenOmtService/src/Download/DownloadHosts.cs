/*
 * Builds ordered host URI lists for downloads, either from a web-service host record or from URIs
 * given directly. The record constructor turns each host string into an absolute Uri or null, then
 * hands off to the three-argument constructor. That constructor seeds both lists with the non-null
 * failover hosts and moves each primary host to the front of its own list. The single-URI
 * constructor puts that one URI in both lists. AllHosts joins the two lists into a new list, so
 * failover hosts appear in it twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using DownloadHostsDto = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.DownloadHosts;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// Implementation of the IDownloadHosts interface. Convenience class to order host URLs according to priority.
    /// </summary>
    public class DownloadHosts : IDownloadHosts
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="hosts">
        /// The list of hosts, received from the web service.
        /// </param>
        public DownloadHosts(DownloadHostsDto hosts)
            : this(GetForegroundUri(hosts), GetBackgroundUri(hosts), GetFailoverUris(hosts))
        {
        }

        #endregion

        #region Publics

        public IList<Uri> ForegroundHosts
        {
            get { return m_foregroundHosts; }
        }

        public IList<Uri> BackgroundHosts
        {
            get { return m_backgroundHosts; }
        }

        public IList<Uri> AllHosts
        {
            get
            {
                // ToList to create a copy only.
                return (m_foregroundHosts ?? new List<Uri>()).Concat(m_backgroundHosts ?? new List<Uri>()).ToList();
            }
        }

        #endregion

        #region Privates

        #region Dto Parsing

        /// <summary>
        /// Arguments of the chained constructor call are evaluated left to right, so this check
        /// runs first and rejects a null record before GetFailoverUris reads FailoverHosts without
        /// a check of its own.
        /// </summary>
        private static Uri GetForegroundUri(DownloadHostsDto hosts)
        {
            if (hosts == null)
            {
                throw new ArgumentNullException("hosts");
            }
            return MakeUri(hosts.ForegroundPrimaryHost);
        }

        private static Uri GetBackgroundUri(DownloadHostsDto hosts)
        {
            if (hosts == null)
            {
                throw new ArgumentNullException("hosts");
            }
            return MakeUri(hosts.BackgroundPrimaryHost);
        }

        private static IEnumerable<Uri> GetFailoverUris(DownloadHostsDto hosts)
        {
            var failoverAsStrings = hosts.FailoverHosts;
            // Select is lazy, so MakeUri runs on each string only when the constructor enumerates
            // the result, and that loop skips any null it yields.
            return (failoverAsStrings ?? Enumerable.Empty<string>()).Select(MakeUri);
        }

        private static Uri MakeUri(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                Logger.Warn("Host URI {0} is empty. Ignoring.");
                return null;
            }
            // Only absolute URIs pass, so a relative path such as a bare file name yields null,
            // the same as an empty string.
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return new Uri(url);
            }
            Logger.Warn("Host URI {0} is not well-formed. Ignoring.", url);
            return null;
        }

        #endregion

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly List<Uri> m_foregroundHosts = new List<Uri>();
        private readonly List<Uri> m_backgroundHosts = new List<Uri>();
        #endregion

        public DownloadHosts(Uri foregroundHost, Uri backgroundHost, IEnumerable<Uri> failoverHosts)
        {
            // Make sure any failover hosts are in both the foreground and background lists.
            foreach (var failoverHost in failoverHosts ?? Enumerable.Empty<Uri>())
            {
                if (failoverHost != null)
                {
                    m_foregroundHosts.Add(failoverHost);
                    m_backgroundHosts.Add(failoverHost);
                }
            }

            // Make sure the foreground host is first in the list.
            if (foregroundHost != null)
            {
                // Uri equality compares values, so a failover entry equal to the primary is
                // removed before the primary goes to index 0, leaving it listed once; for example,
                // failovers [A, B] with foreground B give [B, A], and background C gives [C, A,
                // B].
                m_foregroundHosts.RemoveAll(x => x == foregroundHost);
                m_foregroundHosts.Insert(0, foregroundHost);
            }

            // Make sure the background host is first in the list.
            if (backgroundHost != null)
            {
                m_backgroundHosts.RemoveAll(x => x == backgroundHost);
                m_backgroundHosts.Insert(0, backgroundHost);
            }
        }

        /// <summary>
        /// The single URI becomes the only entry in both lists, and a null URI throws instead of
        /// leaving both lists empty.
        /// </summary>
        public DownloadHosts(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            m_foregroundHosts.Add(uri);
            m_backgroundHosts.Add(uri);
        }
    }
}

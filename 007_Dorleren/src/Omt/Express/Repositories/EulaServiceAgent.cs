/*
 * Gathers the licence URLs of an update group's software and map updates, keeps those not yet
 * accepted and shows them together in one modal dialog. Accepted URLs go into an in-memory set, so
 * a later call asks only about new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.Repositories
{
    /// <summary>
    /// Asks the user to accept the licence agreements of what is about to be installed. An
    /// agreement accepted once is not asked for again while the program runs.
    /// </summary>
    public class EulaServiceAgent : IEulaServiceAgent
    {
        private readonly INavigationService m_navigationService;
        private readonly Func<IEnumerable<Uri>, EulaViewModel> m_eulaViewModelFactory;
        /// <summary>
        /// Belongs to this instance only, so acceptance lasts as long as this agent does.
        /// </summary>
        private readonly HashSet<Uri> m_accepted = new HashSet<Uri>();

        public EulaServiceAgent(INavigationService navigationService, Func<IEnumerable<Uri>, EulaViewModel> eulaViewModelFactory)
        {
            m_navigationService = navigationService;
            m_eulaViewModelFactory = eulaViewModelFactory;
        }

        public bool AcceptNewEulas(UpdateGroup updateGroup)
        {
            // A software or map update with no EULA list, or a map with no device update, counts
            // as having no agreements.
            var urls = updateGroup.Softwares.SelectMany(s => s.EulaUrls ?? Enumerable.Empty<Uri>())
                .Concat(updateGroup.Maps.SelectMany(m => m.MapUpdate?.DeviceMapUpdate?.EulaUrls ?? Enumerable.Empty<Uri>()));
            return AcceptNewEulas(urls);
        }

        /// <summary>True when every agreement is accepted, now or before.</summary>
        public bool AcceptNewEulas(IEnumerable<Uri> eulas)
        {
            // Drops nulls and repeats, so a URL named by both a software and a map is shown once;
            // for example, A, B, B with A already accepted gives just B.
            var newEulas = eulas.Where(u => u != null && !m_accepted.Contains(u)).Distinct().ToList();
            if (!newEulas.Any())
            {
                return true;
            }

            // When the dialog is declined, nothing is recorded, so the same agreements are asked
            // for again next time.
            if (!m_navigationService.ShowModal(m_eulaViewModelFactory(newEulas), true))
            {
                return false;
            }

            m_accepted.UnionWith(newEulas);
            return true;
        }

        public async Task<List<string>> DownloadEulasAsync(List<Uri> urls)
        {
            using (var client = new HttpClient())
            {
                // All downloads run at once and the texts come back in URL order; if any download
                // fails, the call throws and returns no texts.
                return (await Task.WhenAll(urls.Select(u => client.GetStringAsync(u)))).ToList();
            }
        }
    }
}

/*
 * Activates HuntView DLC for one unit. The request carries the HuntView part number, content part
 * numbers, locale and unit id. The activator wraps the id in a UnitId, asks the factory for that
 * unit's DLC service and sends the request. The reply is then split: embedded unlocks are matched
 * against each item's additional content, and plain unlocks against the top-level content. Each
 * match pairs the server data with the local download key.
 */
using Networking;
using Networking.Omt;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.Dlc
{
    public class ActivateHuntViewDlcRequest
    {
        public required string HuntViewPartNumber { get; init; }
        public required string[] ContentPartNumbers { get; init; }
        public required string Locale { get; init; }
        public required uint UnitId { get; init; }
    }

    public class HuntviewDlcActivator : IContentActivator
    {
        private readonly Func<UnitId, IDlcService> _dlcService;
        private readonly ActivateHuntViewDlcRequest m_request;
        private readonly IEnumerable<Dorleren.Omt.Service.Dlc.FirstPartyDlcContent> m_content;
        private readonly UnitId _unitId;

        /// <summary>
        /// The service factory is not null-checked; a null factory only fails once ActivateAsync
        /// calls it.
        /// </summary>
        public HuntviewDlcActivator(Func<UnitId, IDlcService> dlcService, ActivateHuntViewDlcRequest request, IEnumerable<Dorleren.Omt.Service.Dlc.FirstPartyDlcContent> content)
        {
            _dlcService = dlcService;
            m_request = request ?? throw new ArgumentNullException(nameof(request));

            m_content = content ?? throw new ArgumentNullException(nameof(content));

            _unitId = new UnitId(m_request.UnitId);
        }

        public async Task<(List<Unlock>, List<EmbeddedUnlock>)> ActivateAsync()
        {
            var unlocks = new List<Unlock>();
            var embeddedUnlocks = new List<EmbeddedUnlock>();
            var activateResponse = await _dlcService(_unitId).ActivateHuntViewDlcAsync(m_request.HuntViewPartNumber, m_request.ContentPartNumbers, m_request.Locale);

            foreach (var content in m_content.SelectMany(i => i.AdditionalContent))
            {
                // Matching is case-sensitive, and SingleOrDefault throws if the reply holds two
                // embedded unlocks with the same part number; additional items with no server
                // entry are skipped.
                var embeddedUnlock = activateResponse.EmbeddedUnlockInfos.SingleOrDefault(i => i.PartNumber == content.PartNumber);

                if (embeddedUnlock != null)
                {
                    embeddedUnlocks.Add(new EmbeddedUnlock
                    {
                        Key = content.DownloadKey,
                        EmbeddedUnlockInfo = embeddedUnlock
                    });
                }
            }

            foreach (var unlockInfo in activateResponse.UnlockInfos)
            {
                // Only top-level content is searched, so an unlock whose part number belongs only
                // to additional content is dropped, and duplicate top-level part numbers throw.
                var content = m_content.SingleOrDefault(i => i.PartNumber == unlockInfo.PartNumber);
                if (content != null) unlocks.Add(new Unlock(content.DownloadKey, unlockInfo.Unlock, unlockInfo.Gma));
            }

            return (firstPartyUnlocks: unlocks, thirdPartyEmbeddedUnlocks: embeddedUnlocks);
        }
    }
}

/*
 * Activates first-party DLC through a DLC service and turns the reply into unlocks. The
 * constructor flattens the requested content and each item's additional content into one list.
 * ActivateAsync sends the list's non-blank part numbers with the download part number and locale.
 * It then matches each returned unlock to a local item by part number and builds an Unlock from
 * that item's download key and the server's unlock string or GMA bytes. The embedded-unlock
 * element of the result is always null.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.Dlc
{
    public class FirstPartyDlcActivator : IContentActivator
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly Dorleren.Omt.Device.DataTypes.IDevice m_device;
        private readonly List<Dorleren.Omt.Service.Dlc.FirstPartyDlcContent> m_content;
        private readonly string m_downloadPartNumber;
        private readonly string m_locale;
        private readonly Networking.Omt.IDlcService _dlcService;

        /// <summary>
        /// Returns null when the key is blank, or when the unlock string is blank and the GMA bytes
        /// are null; an Unlock needs a key plus at least one of the two.
        /// </summary>
        private static Unlock CreateUnlock(string key, string unlock, byte[] gma)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(unlock) && gma == null)
            {
                return null;
            }
            return new Unlock(key, unlock, gma);
        }

        public FirstPartyDlcActivator(Request request, Networking.Omt.IDlcService dlcService)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            if (request.Device == null)
            {
                throw new ArgumentException("rquest.Device can not be null");
            }
            m_device = request.Device;
            m_downloadPartNumber = request.DownloadPartNumber;
            // Only one level is flattened: additional content nested inside additional items is
            // not added. A null DlcContent, or a null AdditionalContent on any item, throws here.
            m_content = request.DlcContent.ToList();
            foreach (var moreContent in request.DlcContent.Select(x => x.AdditionalContent))
            {
                m_content.AddRange(moreContent);
            }
            m_locale = request.Locale;
            _dlcService = dlcService;
        }

        public async Task<(List<Unlock>, List<EmbeddedUnlock>)> ActivateAsync()
        {
            // Blank part numbers are dropped before sending, e.g. items with part numbers A, null
            // and B send [A, B]; with no content an empty array is sent.
            var ids = m_content?.Select(x => x.PartNumber).Where(x => !string.IsNullOrWhiteSpace(x)).ToArray() ?? Array.Empty<string>();
            var unlocks = new List<Unlock>();
            var serverUnlocks = await _dlcService.ActivateProductAsync(m_downloadPartNumber, ids, m_locale);
            foreach (var fileUnlock in serverUnlocks)
            {
                // Part numbers match ignoring case; with duplicates the first local item wins, and
                // local items with a null part number are skipped.
                var localItem = m_content?.FirstOrDefault(i => i.PartNumber != null && i.PartNumber.Equals(fileUnlock.PartNumber, StringComparison.InvariantCultureIgnoreCase));
                if (localItem == null)
                {
                    Logger.Info("Encountered unknown unlock. Skipping...");
                    continue;
                }

                Unlock unlock = CreateUnlock(localItem.DownloadKey, fileUnlock.Unlock, fileUnlock.Gma);
                if (unlock == null)
                {
                    Logger.Info("Unlock is malformed. Skipping...");
                    continue;
                }

                unlocks.Add(unlock);
            }

            // The second element is null rather than an empty list, so callers must check it.
            return (firstPartyUnlocks: unlocks, thirdPartyEmbeddedUnlocks: null);
        }

        public class Request
        {
            public Dorleren.Omt.Device.DataTypes.IDevice Device { get; set; }
            public IEnumerable<Dorleren.Omt.Service.Dlc.FirstPartyDlcContent> DlcContent { get; set; }
            public string DownloadPartNumber { get; set; }
            public string Locale { get; set; }
        }
    }
}

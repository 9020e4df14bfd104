/*
 * Holds an immutable snapshot of pending update work, split across ten typed read-only lists. The
 * static factories forward to the private constructor. The constructor turns each null argument
 * into an empty list and copies every sequence once, so the public lists are never null and later
 * changes to the caller's collections do not show through. Count, RequiresDevice and
 * CalculateSoftwareUpdateSize only read these lists, and the size calculation also checks
 * RequiresDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fitness;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Map.Gemini;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt.Dto.UniversalMaps;

namespace Dorleren.Omt.Express.Models
{
    public class UpdateGroup
    {
        /// <summary>
        /// Every list of this instance is empty, so Count is 0 and RequiresDevice is false.
        /// </summary>
        public static readonly UpdateGroup Empty = new UpdateGroup(null, null, null, null, null, null, null, null, null, null);
        private readonly IReadOnlyList<MapItem> m_maps;
        private readonly IReadOnlyList<ISoftwareUpdate> m_softwares;
        private readonly IReadOnlyList<IConnectQueueItem> m_syncs;
        private readonly IReadOnlyList<IIqItem> m_iqApps;
        private readonly IReadOnlyList<DetailedMapUpdate> m_reinstalls;

        private readonly IReadOnlyList<DetailedMapUpdate> m_rejectedMaps;

        private readonly IReadOnlyList<SafetyCameraUpdate> m_safetyCameraUpdates;
        private readonly IReadOnlyList<DlcUpdate> m_dlcUpdates;
        private readonly IReadOnlyList<GeminiMapUpdate> m_geminiMapUpdates;
        private readonly IReadOnlyList<UniversalMap> m_universalMaps;

        public IReadOnlyList<MapItem> Maps => m_maps;
        public IReadOnlyList<ISoftwareUpdate> Softwares => m_softwares;
        public IReadOnlyList<IConnectQueueItem> Syncs => m_syncs;
        public IReadOnlyList<IIqItem> IqApps => m_iqApps;
        public IReadOnlyList<DetailedMapUpdate> Reinstalls => m_reinstalls;
        public IReadOnlyList<DetailedMapUpdate> RejectedMaps => m_rejectedMaps;
        public IReadOnlyList<SafetyCameraUpdate> SafetyCameraUpdates => m_safetyCameraUpdates;
        public IReadOnlyList<DlcUpdate> DlcUpdates => m_dlcUpdates;
        public IReadOnlyList<GeminiMapUpdate> GeminiMapUpdates => m_geminiMapUpdates;
        public IReadOnlyList<UniversalMap> UniversalMaps => m_universalMaps;

        /// <summary>
        /// Sums eight of the ten lists, leaving out Reinstalls and RejectedMaps. For example, 2
        /// maps, 1 software update and 3 reinstalls give a Count of 3.
        /// </summary>
        public int Count => m_maps.Count() + m_softwares.Count() + m_syncs.Count() + m_iqApps.Count() + SafetyCameraUpdates.Count + DlcUpdates.Count() + GeminiMapUpdates.Count() + UniversalMaps.Count();

        /// <summary>
        /// True when any list other than Maps and RejectedMaps has items, or when some map item's
        /// InstallOptions includes the Device flag; rejected maps never make it true on their own.
        /// </summary>
        public bool RequiresDevice {
            get {
                if (m_reinstalls.Any() || m_iqApps.Any())
                    return true;

                if (m_syncs.Any())
                    return true;

                if (m_softwares.Any() || SafetyCameraUpdates.Any() || DlcUpdates.Any())
                    return true;

                // Maps count only when the Device flag is set, and HasFlag also returns true when
                // Device is one of several combined flags.
                return m_maps.Any(x => x.InstallOptions.HasFlag(InstallationOptions.Device)) || UniversalMaps.Any() || GeminiMapUpdates.Any();
            }
        }

        /// <summary>
        /// A null or omitted argument becomes an empty list. The argument order here differs from
        /// the constructor, where reinstalls comes before apps.
        /// </summary>
        public static UpdateGroup CreateUpdateGroup(IEnumerable<MapItem> mapItems = null, IEnumerable<ISoftwareUpdate> softwares = null, IEnumerable<IConnectQueueItem> syncs = null, IEnumerable<IIqItem> apps = null,
            IEnumerable<DetailedMapUpdate> reinstalls = null, 
            IEnumerable<DetailedMapUpdate> rejectedMaps = null,
            IEnumerable<SafetyCameraUpdate> safetyCamUpdates = null,
            IEnumerable<DlcUpdate> dlcUpdates = null,
            IEnumerable<GeminiMapUpdate> geminiMapUpdates = null,
            IEnumerable<UniversalMap> universalMaps = null)
        {
            return new UpdateGroup(mapItems, softwares, syncs, reinstalls, apps, rejectedMaps, safetyCamUpdates, dlcUpdates, geminiMapUpdates, universalMaps);
        }

        /// <summary>
        /// Builds a group whose app, downloadable content and Gemini map lists are always empty;
        /// the first four arguments have no defaults but may still be null.
        /// </summary>
        public static UpdateGroup CreateGolfUpdateGroup(IEnumerable<MapItem> maps, IEnumerable<ISoftwareUpdate> softwares, IEnumerable<IConnectQueueItem> syncs,
            IEnumerable<DetailedMapUpdate> reinstalls,
            IEnumerable<DetailedMapUpdate> rejectedMaps = null,
            IEnumerable<SafetyCameraUpdate> safetyCamUpdates = null,
            IEnumerable<UniversalMap> universalMaps = null)
        {
            return new UpdateGroup(maps, softwares, syncs, reinstalls, null, rejectedMaps, safetyCamUpdates, null, null, universalMaps);
        }

        /// <summary>
        /// Adds up the download sizes of safety camera region updates, downloadable content items
        /// and software updates, counting a missing Size as 0, and leaves map lists out. For
        /// example, one safety camera update with regions of 100 and null bytes plus one software
        /// update of 50 gives 150.
        /// </summary>
        public static long CalculateSoftwareUpdateSize(UpdateGroup updateGroup)
        {
            long result = 0;
            // When none of the three summed lists has items, the result is 0 and RequiresDevice is
            // never read.
            if (!updateGroup.Softwares.Any() && !updateGroup.SafetyCameraUpdates.Any() && !updateGroup.DlcUpdates.Any())
                return result;

            if (!updateGroup.RequiresDevice)
                return result;

            foreach (var safetyCameraUpdate in updateGroup.SafetyCameraUpdates)
                result += safetyCameraUpdate.RegionUpdates.Sum(x => x.Size ?? 0);

            foreach (var dlcUpdate in updateGroup.DlcUpdates)
                result += dlcUpdate.Downloadables.Sum(x => x.Size ?? 0);

            foreach (var update in updateGroup.Softwares)
                result += update.Downloadable.Size ?? 0;

            return result;
        }

        /// <summary>
        /// The null checks must come before ToList, which would throw on a null source.
        /// </summary>
        private UpdateGroup(IEnumerable<MapItem> maps, IEnumerable<ISoftwareUpdate> softwares, IEnumerable<IConnectQueueItem> syncs, IEnumerable<DetailedMapUpdate> reinstalls, IEnumerable<IIqItem> apps, IEnumerable<DetailedMapUpdate> rejectedMaps,
            IEnumerable<SafetyCameraUpdate> safetyCamUpdates, IEnumerable<DlcUpdate> dlcUpdates, IEnumerable<GeminiMapUpdate> geminiMapUpdates, IEnumerable<UniversalMap> universalMaps)
        {
            maps = maps ?? Enumerable.Empty<MapItem>();
            softwares = softwares ?? Enumerable.Empty<ISoftwareUpdate>();
            syncs = syncs ?? Enumerable.Empty<IConnectQueueItem>();
            reinstalls = reinstalls ?? Enumerable.Empty<DetailedMapUpdate>();
            apps = apps ?? Enumerable.Empty<IIqItem>();
            rejectedMaps = rejectedMaps ?? Enumerable.Empty<DetailedMapUpdate>();
            safetyCamUpdates = safetyCamUpdates ?? Enumerable.Empty<SafetyCameraUpdate>();
            dlcUpdates = dlcUpdates ?? Enumerable.Empty<DlcUpdate>();
            geminiMapUpdates = geminiMapUpdates ?? Enumerable.Empty<GeminiMapUpdate>();
            universalMaps = universalMaps ?? Enumerable.Empty<UniversalMap>();

            // ToList enumerates each source exactly once here, so lazy queries run at construction
            // and the group keeps its own copies. AsReadOnly wraps these copies so callers cannot
            // add or remove items.
            m_maps = maps.ToList().AsReadOnly();
            m_reinstalls = reinstalls.ToList().AsReadOnly();
            m_softwares = softwares.ToList().AsReadOnly();
            m_syncs = syncs.ToList().AsReadOnly();
            m_iqApps = apps.ToList().AsReadOnly();
            m_rejectedMaps = rejectedMaps.ToList().AsReadOnly();
            m_safetyCameraUpdates = safetyCamUpdates.ToList().AsReadOnly();
            m_dlcUpdates = dlcUpdates.ToList().AsReadOnly();
            m_geminiMapUpdates = geminiMapUpdates.ToList().AsReadOnly();
            m_universalMaps = universalMaps.ToList().AsReadOnly();
        }
    }
}

/*
 * Keeps per-unit Connect IQ app details as a DataContract snapshot. The constructor copies
 * IqStoreApp and IqPreloadedApp objects into private records, and GetInstalledIqItemsOperation
 * reads the snapshot back with DataContractSerializer. Each lookup scans one list for the first
 * record with a matching Guid; when none matches it returns null, or 0 for the native app id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.ConnectIq
{
    [DataContract]
    public class IqAppInfo
    {
        /// <summary>
        /// Order and Name fix the XML element sequence and names. Existing files stay readable if
        /// the fields are renamed, but not if these values change.
        /// </summary>
        [DataMember(Order = 0, Name = "StoreApps")]
        private readonly List<StoreAppInfo> m_storeApps;

        [DataMember(Order = 1, Name = "PreloadedApps")]
        private readonly List<PreloadedAppInfo> m_preloadedApps;

        /// <summary>
        /// Null arguments become empty lists. ToList copies each app's values into new records at
        /// once, so later changes to the source objects do not reach this snapshot.
        /// </summary>
        public IqAppInfo(IEnumerable<Dorleren.Omt.Service.ConnectIq.IqStoreApp> storeApps, IEnumerable<Dorleren.Omt.Service.ConnectIq.IqPreloadedApp> preloadedApps)
        {
            var storeAppsList = storeApps ?? Enumerable.Empty<Service.ConnectIq.IqStoreApp>();
            m_storeApps = storeAppsList.Select(x => new StoreAppInfo()
            {
                AppId = x.AppId,
                Name = x.Name,
                FileName = x.FileName,
                Version = x.Version,
                FileSize = x.FileSize,
                IsFavorite = x.IsFavorite
            }).ToList();

            var preloadedAppsList = preloadedApps ?? Enumerable.Empty<Service.ConnectIq.IqPreloadedApp>();
            m_preloadedApps = preloadedAppsList.Select(x => new PreloadedAppInfo()
            {
                AppId = x.AppId,
                Name = x.Name,
                NativeAppId = x.NativeAppId,
                FileName = x.FileName,
                IsFavorite = x.IsFavorite
            }).ToList();
        }

        /// <summary>
        /// With duplicate ids only the first record is ever returned; an unknown id gives null.
        /// </summary>
        public string GetStoreAppName(Guid appId)
        {
            return m_storeApps.FirstOrDefault(x => x.AppId == appId)?.Name;
        }

        public string GetStoreAppFileName(Guid appId)
        {
            return m_storeApps.FirstOrDefault(x => x.AppId == appId)?.FileName;
        }

        /// <summary>
        /// The nullable result lets callers tell an unknown id (null) from a stored version.
        /// </summary>
        public uint? GetStoreAppVersion(Guid appId)
        {
            return m_storeApps.FirstOrDefault(x => x.AppId == appId)?.Version;
        }

        public long? GetStoreAppFileSize(Guid appId)
        {
            return m_storeApps.FirstOrDefault(x => x.AppId == appId)?.FileSize;
        }

        /// <summary>
        /// Null here means either no matching app or a stored null favorite flag; callers cannot
        /// tell which.
        /// </summary>
        public bool? GetStoreIsFavorite(Guid appId)
        {
            return m_storeApps.FirstOrDefault(x => x.AppId == appId)?.IsFavorite;
        }

        public string GetPreloadedAppName(Guid appId)
        {
            return m_preloadedApps.FirstOrDefault(x => x.AppId == appId)?.Name;
        }

        /// <summary>
        /// Unlike the other lookups, an unknown id returns 0, which cannot be told apart from a
        /// stored native app id of 0.
        /// </summary>
        public uint GetPreloadedNativeAppId(Guid appId)
        {
            return m_preloadedApps.FirstOrDefault(x => x.AppId == appId)?.NativeAppId ?? 0;
        }

        public string GetPreloadedAppFileName(Guid appId)
        {
            return m_preloadedApps.FirstOrDefault(x => x.AppId == appId)?.FileName;
        }

        public bool? GetPreloadedIsFavorite(Guid appId)
        {
            return m_preloadedApps.FirstOrDefault(x => x.AppId == appId)?.IsFavorite;
        }

        /// <summary>
        /// Members without Order are written in alphabetical order under their property names, so
        /// renaming a property changes the stored XML.
        /// </summary>
        [DataContract]
        private class StoreAppInfo
        {
            [DataMember]
            public Guid AppId { get; set; }
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public string FileName { get; set; }
            [DataMember]
            public uint Version { get; set; }
            [DataMember]
            public long FileSize { get; set; }
            [DataMember]
            public bool? IsFavorite { get; set; }
        }

        [DataContract]
        private class PreloadedAppInfo
        {
            [DataMember]
            public Guid AppId { get; set; }
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public uint NativeAppId { get; set; }
            [DataMember]
            public string FileName { get; set; }
            [DataMember]
            public bool? IsFavorite { get; set; }
        }
    }
}

/*
 * Carries the inputs and outputs of ConnectIQ item work on a device: installing one item with
 * OAuth credentials, reading what is installed, and writing back an updated set. Only
 * GetInstalledIqItemsRequest is a data contract. The response copies its three sequences into
 * private lists when it is built, so later changes to the caller's collections do not reach it,
 * and each null input becomes an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Operation.ConnnectIq
{
    public class InstallIqItemRequest
    {
        public IDevice Device { get; set; }
        public IIqItem IqItem { get; set; }
        public OAuthData OAuthData { get; set; }
    }

    /// <summary>
    /// KnownType lets the data contract serializer resolve the interface-typed Device to either
    /// concrete device class when writing or reading it.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(Dorleren.Omt.Service.Device.DetailedDevice))]
    public class GetInstalledIqItemsRequest
    {
        [DataMember(Order = 0, Name = "Device")]
        public IDevice Device { get; set; }
    }

    public class GetInstalledIqItemsResponse
    {
        private readonly List<IqStoreApp> m_storeApps;
        private readonly List<IqPreloadedApp> m_preloadedApps;
        /// <summary>
        /// Holds the app ids as a separate list from the two app lists; nothing here checks that
        /// the ids match the apps.
        /// </summary>
        private readonly List<Guid> m_orderedAppIds; 

        /// <summary>
        /// AsReadOnly builds a new read-only wrapper on each access, so callers can read the apps
        /// but cannot add or remove them.
        /// </summary>
        public IReadOnlyList<IqStoreApp> StoreApps => m_storeApps.AsReadOnly();
        public IReadOnlyList<IqPreloadedApp> PreloadedApps => m_preloadedApps.AsReadOnly();
        public IReadOnlyList<Guid> OrderedAppIds => m_orderedAppIds.AsReadOnly();

        public GetInstalledIqItemsResponse(IEnumerable<IqStoreApp> storeApps, IEnumerable<IqPreloadedApp> preloadedApps, IEnumerable<Guid> orderedAppIds)
        {
            m_storeApps = storeApps != null ? storeApps.ToList() : new List<IqStoreApp>();
            m_preloadedApps = preloadedApps != null ? preloadedApps.ToList() : new List<IqPreloadedApp>();
            m_orderedAppIds = orderedAppIds != null ? orderedAppIds.ToList() : new List<Guid>();
        }
    }

    public class UpdateInstalledIqItemsRequest
    {
        public IDevice Device { get; set; }
        public List<IqStoreApp> StoreApps { get; set; }
        public List<IqPreloadedApp> PreloadedApps { get; set; }
        public List<Guid> OrderedAppIds { get; set; }
    }
}

using System;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Update.ConnectIq;
using AppType = Networking.ITServices.Dto.ConnectIq.AppType;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    /// <summary>
    /// A Connect IQ app as the program shows it: the app on the device (preloaded, from the store
    /// or sideloaded; null when it is not installed) together with its store entry (null for
    /// preloaded and sideloaded apps). Each change gives a new item.
    /// </summary>
    public class ClientIqItem
    {
        private readonly bool m_supportsGlances;

        private ClientIqItem(IIqApp iqApp, IIqItem iqItem, Uri imageUri, bool isSideLoaded, bool supportsGlances)
        {
            IqApp = iqApp;
            IqItem = iqItem;
            ImageUri = imageUri;
            IsSideLoaded = isSideLoaded;
            m_supportsGlances = supportsGlances;
        }

        /// <summary>
        /// The app on the device, null when it is not installed.
        /// </summary>
        public IIqApp IqApp { get; }

        /// <summary>
        /// The app's store entry, null for preloaded and sideloaded apps.
        /// </summary>
        public IIqItem IqItem { get; }

        public Uri ImageUri { get; }

        public bool IsSideLoaded { get; }

        public bool IsPreLoaded => IqApp?.IsPreloaded ?? false;

        /// <summary>Preloaded apps are part of the device software: they are disabled, not removed.</summary>
        public bool CanBeRemoved => !IsPreLoaded;

        public Guid AppId => IqItem?.AppId ?? IqApp.AppId;

        public string Name => IqItem?.DisplayName ?? IqApp.Name;

        public AppType Type => IqItem?.Type ?? IqApp.AppType;

        /// <summary>
        /// The store's size, else the installed file's; null when neither is known.
        /// </summary>
        public long? Size => IqItem?.Size ?? (IqApp as IqStoreApp)?.FileSize;

        public string FileName => IqApp?.FileName;

        public bool HasSettings => IqItem?.HasSettings ?? false;

        /// <summary>
        /// Null when the device keeps no favorites (no glances) or the app has no favorite state.
        /// </summary>
        public bool? IsFavorite => m_supportsGlances ? IqApp?.IsFavorite : null;

        public static ClientIqItem CreatePreloadedItem(IqPreloadedApp app, bool supportsGlances) =>
            new ClientIqItem(app, null, null, false, supportsGlances);

        public static ClientIqItem CreateStoreItem(IqStoreApp app, IIqItem item, string iconUrl, bool supportsGlances) =>
            new ClientIqItem(app, item, Uri.TryCreate(iconUrl, UriKind.Absolute, out var uri) ? uri : null, false, supportsGlances);

        public static ClientIqItem CreateSideloadedItem(IqStoreApp app, bool supportsGlances) =>
            new ClientIqItem(app, null, null, true, supportsGlances);

        public ClientIqItem ToEnabled(IqPreloadedApp app) => With(app.ToEnabled());

        public ClientIqItem ToDisabled(IqPreloadedApp app) => With(app.ToDisabled());

        public ClientIqItem ToInstalled(IqStoreApp app) => With(app);

        public ClientIqItem ToUninstalled() => With(null);

        public ClientIqItem SetIsFavorite(IqPreloadedApp app, bool isFavorite) => With(app.SetIsFavorite(isFavorite));

        public ClientIqItem SetIsFavorite(IqStoreApp app, bool isFavorite) => With(app.SetIsFavorite(isFavorite));

        private ClientIqItem With(IIqApp app) => new ClientIqItem(app, IqItem, ImageUri, IsSideLoaded, m_supportsGlances);
    }
}

using System;

namespace Operations.ConnectIq
{
    /// <summary>
    /// An installed app downloaded from the IQ store.
    /// </summary>
    /// <param name="AppIdGuid">The app GUID.</param>
    /// <param name="AppId">The app ID.</param>
    /// <param name="AppType">The <see cref="AppType"/> of this IQ app.</param>
    /// <param name="Name">The name of the app.</param>
    /// <param name="FileName">The name of the app file.</param>
    /// <param name="IsDisabled">A flag indicating if this app is disabled or not.</param>
    /// <param name="IsFavorite">A flag indicating if this app is one of the user's favorites.</param>
    /// <param name="Version">The app version.</param>
    /// <param name="FileSize">The app file size.</param>
    /// ReSharper disable once InconsistentNaming
    public record StoreIqApp(Guid AppIdGuid, byte[] AppId, AppType AppType, string Name, string FileName,
            bool IsDisabled, bool IsFavorite, uint Version, ulong FileSize)
        : IqApp(AppIdGuid, AppId, AppType, Name, FileName, IsDisabled, IsFavorite);
}

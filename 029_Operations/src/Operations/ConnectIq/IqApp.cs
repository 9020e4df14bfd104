using System;

namespace Operations.ConnectIq
{
    /// <summary>
    /// Record representation of an installed IQ app for a device.
    /// </summary>
    /// <param name="AppIdGuid">The app GUID.</param>
    /// <param name="AppId">The app ID.</param>
    /// <param name="AppType">The <see cref="AppType"/> of this IQ app.</param>
    /// <param name="Name">The name of the app.</param>
    /// <param name="FileName">The name of the app file.</param>
    /// <param name="IsDisabled">A flag indicating if this app is disabled or not.</param>
    /// <param name="IsFavorite">A flag indicating if this app is one of the user's favorites.</param>
    /// ReSharper disable once InconsistentNaming
    public abstract record IqApp(Guid AppIdGuid, byte[] AppId, AppType AppType, string Name, string FileName,
        bool IsDisabled, bool IsFavorite);
}

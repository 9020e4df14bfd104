using System;

namespace Dorleren.Omt.Service.ConnectIq
{
    /// <summary>
    /// IqApp Interface which specifies which public APIs a IqApp object should support.
    /// </summary>
    public interface IIqApp
    {
        /// <summary>
        /// Gets the AppId for this Connect IQ item
        /// </summary>
        Guid AppId { get; }

        /// <summary>
        /// Gets the App Type for the connect item
        /// </summary>
        AppType AppType { get; }

        /// <summary>
        /// Gets the name for this Connect IQ item
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Defines the file name of an app type on device.  NOT A PATH - only filename
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets whether this Connect IQ item is IsDisabled
        /// </summary>
        bool IsDisabled { get; }

        /// <summary>
        /// Gets whether this Connect IQ item is IsPreloaded
        /// </summary>
        bool IsPreloaded { get; }

        /// <summary>
        /// Gets a nullable bool indicating whether this is marked as a favorite
        /// </summary>
        bool? IsFavorite { get; }
    }

}

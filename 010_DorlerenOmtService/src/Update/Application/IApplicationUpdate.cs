using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Application
{
    /// <summary>
    /// Update about newer version available of the application
    /// </summary>
    public interface IApplicationUpdate : IUpdate
    {
        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        ///
        /// <value>
        /// The name of the application.
        /// </value>
        string ApplicationName { get; }

        /// <summary>
        /// Gets the new version number.
        /// </summary>
        ///
        /// <value>
        /// The new version number.
        /// </value>
        string NewVersionNumber { get; }

        /// <summary>
        /// Gets a value indicating whether this object is required update.
        /// </summary>
        ///
        /// <value>
        /// true if this object is required update, false if not.
        /// </value>
        bool IsRequiredUpdate { get; }

        /// <summary>
        /// Gets a value indicating whether this object can install silently.
        /// </summary>
        ///
        /// <value>
        /// true if this object can install silently, false if not.
        /// </value>
        bool CanInstallSilently { get; }

        /// <summary>
        /// Download file name. 
        /// </summary>
        [System.Obsolete("Use Downloadable instead")]
        string FileName { get; }

        /// <summary>
        /// Gets the downloadable.
        /// </summary>
        ///
        /// <value>
        /// The downloadable.
        /// </value>
        IDownloadable Downloadable { get; }
    }
}

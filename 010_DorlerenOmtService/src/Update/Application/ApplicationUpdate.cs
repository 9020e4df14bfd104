using System.IO;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Application
{
    /// <summary>
    /// An application to update.
    /// </summary>
    public class ApplicationUpdate : IApplicationUpdate
    {
        private readonly IUpdateKey m_updateKey;
        private readonly string m_applicationName;
        private readonly string m_newVersionNumber;
        private readonly bool m_isRequired;
        private readonly bool m_canInstallSilently;
        private readonly string m_fileName;
        private readonly string m_absoluteUrl;
        private readonly IDownloadable m_downloadable;

        /// <summary>
        /// See <see cref="IUpdate.UpdateKey"/>
        /// </summary>
        public IUpdateKey UpdateKey { get { return m_updateKey; } }

        /// <summary>
        /// See <see cref="IUpdate.DisplayName"/>
        /// </summary>
        public string DisplayName { get { return m_applicationName; } }

        /// <summary>
        /// See <see cref="IApplicationUpdate.ApplicationName"/>
        /// </summary>
        public string ApplicationName { get { return m_applicationName; } }

        /// <summary>
        /// <see cref="IApplicationUpdate.NewVersionNumber"/>
        /// </summary>
        public string NewVersionNumber { get { return m_newVersionNumber; } }

        /// <summary>
        /// <see cref="IApplicationUpdate.IsRequiredUpdate"/>
        /// </summary>
        public bool IsRequiredUpdate { get { return m_isRequired; } }

        /// <summary>
        /// <see cref="IApplicationUpdate.CanInstallSilently"/>
        /// </summary>
        public bool CanInstallSilently { get { return m_canInstallSilently; } }

        /// <summary>
        /// <see cref="IApplicationUpdate.FileName"/>
        /// </summary>
        public string FileName { get { return m_fileName; } }

        /// <summary>
        /// <see cref="IApplicationUpdate.Downloadable"/>
        /// </summary>
        public IDownloadable Downloadable { get { return m_downloadable; } }

        /// <summary>
        /// Create a new application update
        /// </summary>
        /// <param name="response">payload from the services API</param>
        /// <param name="appName">name of the application that is being updated</param>
        /// <param name="absoluteUrl">the full, absolute url of the download</param>
        public ApplicationUpdate(ApplicationUpdateResponse response, string appName, string absoluteUrl)
        {
            m_applicationName = appName;
            m_newVersionNumber = response.VersionNumber;
            m_isRequired = response.IsRequiredUpdate;
            m_canInstallSilently = response.CanInstallSilently;

            // The key is the name and version joined by a dot, for example "App" and "2.1" give
            // "App.2.1".
            m_updateKey = new UpdateKey(UpdateType.Application, appName + "." + m_newVersionNumber);

            // The file name comes from the file URL, while the download itself uses absoluteUrl;
            // the two may differ.
            m_fileName = Path.GetFileName(response.FileUrl.Url);
            // The third argument is null and there is no manifest; the MD5 and size come from the
            // response.
            m_downloadable = new Downloadable(UpdateKey, new System.Uri(absoluteUrl), null,
                manifestUrl: null, md5: response.FileUrl.Md5, size: response.FileUrl.Size);
        }
    }
}

using System;

namespace Dorleren.Omt.Service.ConnectIq
{

    /// <summary>
    /// An app installed from the store. It is immutable and needs a non-blank file name, which
    /// GetSettingsFilePath relies on.
    /// </summary>
    public class IqStoreApp : IIqApp
    {
        private readonly Guid m_appId;

        private readonly AppType m_appType;

        private readonly string m_name;

        private readonly string m_fileName;

        private readonly uint m_version;

        private readonly bool m_isDisabled;

        private readonly long m_fileSize;
        
        private readonly bool? m_isFavorite;

        /// <summary>
        /// Gets protocol v2 application id
        /// </summary>
        public Guid AppId
        {
            get { return m_appId; }
        }

        /// <summary>
        /// Gets the application type
        /// </summary>
        public AppType AppType
        {
            get { return m_appType; }
        }

        /// <summary>
        /// Gets the application name
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Gets the application file name
        /// </summary>
        public string FileName
        {
            get { return m_fileName; }
        }

        /// <summary>
        /// Gets the application version as a number formatted as major*100 + minor*10 + revision
        /// </summary>
        public uint Version
        {
            // For example, 2.1.5 is stored as 215 (2*100 + 1*10 + 5).
            get { return m_version; }
        }

        /// <summary>
        /// Gets the application file size in bytes
        /// </summary>
        public long FileSize
        {
            get { return m_fileSize; }
        }

        /// <summary>
        /// Gets a value indicating whether the application is disabled
        /// </summary>
        public bool IsDisabled
        {
            get { return m_isDisabled; }
        }
        
        /// <summary>
        /// Returns true if application is preloaded. False if not.
        /// </summary>
        public bool IsPreloaded
        {
            // Always false for this type, which separates store apps from IqPreloadedApp.
            get { return false; }
        }
        
        /// <summary>
        /// Gets the value representing whether application is marked as a favorite or null if the information is not known.
        /// </summary>
        public bool? IsFavorite
        {
            get { return m_isFavorite; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IqStoreApp"/> class.
        /// </summary>
        /// <param name="appId">Application id</param>
        /// <param name="appType">Application type</param>
        /// <param name="name">Application name</param>
        /// <param name="fileName">Application file name</param>
        /// <param name="isDisabled">Flag whether application is disabled</param>
        /// <param name="version">Application version</param>
        /// <param name="fileSize">Application file size in bytes</param>
        /// <param name="isFavorite">Flag whether application is marked as a favorite or null if the information is not known.</param>
        public IqStoreApp(Guid appId, AppType appType, string name, string fileName, bool isDisabled, uint version, long fileSize, bool? isFavorite)
        {
            // A blank file name throws ArgumentNullException even when the value is non-null
            // whitespace. Use TryCreate to avoid the exception.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            m_appId = appId;
            m_fileName = fileName;
            m_appType = appType;
            m_name = name;
            m_isDisabled = isDisabled;
            m_version = version;
            m_fileSize = fileSize;
            m_isFavorite = isFavorite;
        }

        /// <summary>
        /// Applies the same file name check as the constructor but reports failure through the
        /// return value. app is null whenever false is returned.
        /// </summary>
        public static bool TryCreate(Guid appId, AppType appType, string name, string fileName, bool isDisabled, uint version, long fileSize, bool? isFavorite, out IqStoreApp app)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                app = null;
                return false;
            }

            app = new IqStoreApp(appId, appType, name, fileName, isDisabled, version, fileSize, isFavorite);
            return true;

        }

        /// <summary>
        /// Returns this when the value is unchanged. A null IsFavorite always yields a new
        /// instance.
        /// </summary>
        public IqStoreApp SetIsFavorite(bool isFavorite)
        {
            if (IsFavorite != isFavorite)
            {
                return new IqStoreApp(AppId, AppType, Name, FileName, IsDisabled, Version, FileSize, isFavorite);
            }

            return this;
        }
    }
}

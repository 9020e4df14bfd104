using System;

namespace Dorleren.Omt.Service.ConnectIq
{

    /// <summary>
    /// An app that came preloaded on the device. It is immutable: the To and Set methods return a
    /// new instance when a value changes and this one when it does not.
    /// </summary>
    public class IqPreloadedApp : IIqApp
    {
        private readonly Guid m_appId;

        private readonly uint m_nativeAppId;

        private readonly AppType m_appType;

        private readonly string m_name;

        private readonly bool m_isDisabled;
        
        private readonly string m_fileName;
        
        /// <summary>
        /// Gets the value representing whether application is marked as a favorite or null if the information is not known.
        /// </summary>
        public bool? IsFavorite
        {
            get { return m_isFavorite; }
        }

        private readonly bool? m_isFavorite;

        /// <summary>
        /// Gets protocol v2 application id
        /// </summary>
        public Guid AppId
        {
            get { return m_appId; }
        }

        /// <summary>
        /// Gets platform specific and protocol v1 application id
        /// </summary>
        public uint NativeAppId
        {
            get { return m_nativeAppId; }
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
            // Always true for this type, which lets callers tell it apart from IqStoreApp through
            // IIqApp.
            get { return true; }
        }

        /// <summary>
        /// Gets an app file name from the device
        /// </summary>
        public string FileName
        {
            get { return m_fileName; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IqPreloadedApp"/> class.
        /// </summary>
        /// <param name="appId">Protocol v2 application id</param>
        /// <param name="nativeAppId">Platform specific and protocol v1 application id</param>
        /// <param name="appType">Application type</param>
        /// <param name="name">Application name</param>
        /// <param name="isDisabled">Flag whether application is disabled</param>
        /// <param name="fileName">Full path to an app file</param>
        /// <param name="isFavorite">Flag whether application is marked as a favorite or null if the information is not known.</param>
        public IqPreloadedApp(Guid appId, uint nativeAppId, AppType appType, string name, bool isDisabled, string fileName, bool? isFavorite)
        {
            // No argument is validated. Unlike IqStoreApp, name and fileName may be null or empty.
            m_appId = appId;
            m_nativeAppId = nativeAppId;
            m_name = name;
            m_isDisabled = isDisabled;
            m_appType = appType;
            m_fileName = fileName;
            m_isFavorite = isFavorite;
        }

        /// <summary>
        /// Returns this unchanged when already enabled, so callers can compare references to detect
        /// whether anything changed.
        /// </summary>
        public IqPreloadedApp ToEnabled()
        {
            if (IsDisabled)
            {
                // Copies every other field, including IsFavorite, so enabling never loses the
                // favorite state.
                return new IqPreloadedApp(AppId, NativeAppId, AppType, Name, false, FileName, IsFavorite);
            }

            return this;
        }

        /// <summary>
        /// Mirror of ToEnabled. Returns this when already disabled and otherwise a copy with only
        /// the disabled flag flipped.
        /// </summary>
        public IqPreloadedApp ToDisabled()
        {
            if (!IsDisabled)
            {
                return new IqPreloadedApp(AppId, NativeAppId, AppType, Name, true, FileName, IsFavorite);
            }

            return this;
        }

        /// <summary>
        /// A null IsFavorite never equals true or false, so an unknown state always produces a new
        /// instance with a known value.
        /// </summary>
        public IqPreloadedApp SetIsFavorite(bool isFavorite)
        {
            if (IsFavorite != isFavorite)
            {
                return new IqPreloadedApp(AppId, NativeAppId, AppType, Name, IsDisabled, FileName, isFavorite);
            }

            return this;
        }
    }
}

/*
 * Immutable record of a Connect IQ app that comes preloaded on the device. Each change method
 * returns the same instance when nothing differs, or otherwise a new copy with one field changed.
 */
using Networking.ITServices.Dto.ConnectIq;
using System;

namespace Dorleren.Omt.Service.ConnectIq
{
    public class IqPreloadedApp : IIqApp
    {
        private readonly Guid m_appId;
        private readonly uint m_nativeAppId;
        private readonly AppType m_appType;
        private readonly string m_name;
        private readonly bool m_isDisabled;
        private readonly string m_fileName;
        private readonly bool? m_isFavorite;
        /// <summary>
        /// Set only through the constructor; the copies made by ToEnabled, ToDisabled and
        /// SetIsFavorite don't pass it, so it is false on them.
        /// </summary>
        readonly bool m_wasChanged;

        public Guid AppId => m_appId;
        public uint NativeAppId => m_nativeAppId;
        public AppType AppType => m_appType;
        public string Name => m_name;
        public bool IsDisabled => m_isDisabled;
        /// <summary>
        /// Always true for this type, unlike IqStoreApp.
        /// </summary>
        public bool IsPreloaded => true;
        public string FileName => m_fileName;
        public bool? IsFavorite => m_isFavorite;
        public bool WasChanged => m_wasChanged;

        public IqPreloadedApp(Guid appId, uint nativeAppId, AppType appType, string name, bool isDisabled, string fileName, bool? isFavorite, bool wasChanged = false)
        {
            m_appId = appId;
            m_nativeAppId = nativeAppId;
            m_name = name;
            m_isDisabled = isDisabled;
            m_appType = appType;
            m_fileName = fileName;
            m_isFavorite = isFavorite;
            m_wasChanged = wasChanged;
        }
        
        public IqPreloadedApp ToEnabled()
        {
            if (IsDisabled)
            {
                return new IqPreloadedApp(AppId, NativeAppId, AppType, Name, isDisabled: false, FileName, IsFavorite);
            }

            // Already enabled: the same instance comes back and no copy is made.
            return this;
        }

        public IqPreloadedApp ToDisabled()
        {
            if (IsDisabled)
                return this;
            else
                return new IqPreloadedApp(AppId, NativeAppId, AppType, Name, isDisabled: true, FileName, IsFavorite);
        }

        public IqPreloadedApp SetIsFavorite(bool isFavorite)
        {
            // Compares a nullable value with a bool, so an unset (null) favorite differs from both
            // true and false; SetIsFavorite(false) on null gives a new copy holding false.
            if (IsFavorite != isFavorite)
                return new IqPreloadedApp(AppId, NativeAppId, AppType, Name, IsDisabled, FileName, isFavorite);
            else
                return this;
        }
    }
}

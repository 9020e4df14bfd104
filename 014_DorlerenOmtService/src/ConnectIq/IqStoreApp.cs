/*
 * Immutable record of a Connect IQ app installed from the store, with its version and file size. A
 * file name is required: the constructor enforces it by throwing, and TryCreate offers the same
 * check without throwing.
 */
using Networking.ITServices.Dto.ConnectIq;
using System;

namespace Dorleren.Omt.Service.ConnectIq
{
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

        public Guid AppId => m_appId;
        public AppType AppType => m_appType;
        public string Name => m_name;
        public string FileName => m_fileName;
        public uint Version => m_version;
        public long FileSize => m_fileSize;
        public bool IsDisabled => m_isDisabled;
        public bool IsPreloaded => false;
        public bool? IsFavorite => m_isFavorite;

        public IqStoreApp(Guid appId, AppType appType, string name, string fileName, bool isDisabled, uint version, long fileSize, bool? isFavorite)
        {
            // Null, empty and whitespace-only names are all rejected, each with
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentNullException(nameof(fileName));
            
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
        /// Use this when the file name may be missing: it returns false with a null app instead of
        /// throwing, and otherwise builds through the constructor, whose check then passes.
        /// </summary>
        public static bool TryCreate(Guid appId, AppType appType, string name, string? fileName, bool isDisabled, uint version, long fileSize, bool? isFavorite, out IqStoreApp? app)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                app = null;
                return false;
            }

            app = new IqStoreApp(appId, appType, name, fileName, isDisabled, version, fileSize, isFavorite);
            return true;
        }
        
        public IqStoreApp SetIsFavorite(bool isFavorite)
        {
            // Same rule as IqPreloadedApp: a null favorite differs from both true and false, and
            // an equal value returns this unchanged.
            if (IsFavorite != isFavorite)
                return new IqStoreApp(AppId, AppType, Name, FileName, IsDisabled, Version, FileSize, isFavorite);
            else
                return this;
        }
    }
}

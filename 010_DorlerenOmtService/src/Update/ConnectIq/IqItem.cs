/*
 * Holds one IQ app update as an immutable record that the constructor fills once. Two inputs are
 * normalized on the way in, the permissions-changed flag and the optional settings flag, and the
 * update key is built from the app's Guid.
 */
using System;
using Dorleren.Omt.Service.ConnectIq;

namespace Dorleren.Omt.Service.Update.ConnectIq
{
    /// <summary>
    ///     Represents an IQ update
    /// </summary>
    public class IqItem : IIqItem
    {
        private readonly IUpdateKey m_updateKey;
        public IUpdateKey UpdateKey { get { return m_updateKey; } }

        private readonly string m_displayName;
        public string DisplayName { get { return m_displayName; } }

        private readonly Guid m_appId;
        public Guid AppId { get { return m_appId; } }

        private readonly string m_developerName;
        public string DeveloperName { get { return m_developerName; } }
        
        private readonly AppType m_type;
        public AppType Type { get { return m_type; } }

        private readonly long m_size;
        public long Size { get { return m_size; } }

        private readonly uint m_latestInternalVersionNumber;
        public uint LatestInternalVersionNumber { get { return m_latestInternalVersionNumber; } }
        
        private readonly string m_latestVersionName;
        public string LatestVersionName { get { return m_latestVersionName; } }

        private readonly bool m_permissionsChanged;
        public bool PermissionsChanged { get { return m_permissionsChanged; } }

        private readonly Permission m_permissions;
        public Permission Permissions { get { return m_permissions; } }

        private readonly bool m_hasSettings;
        public bool HasSettings { get { return m_hasSettings; } }

        public IqItem(string name,
                      Guid appId,
                      string developerName,
                      AppType type,
                      long size,
                      uint latestInternalVersionNumber,
                      string latestVersionName,
                      bool permissionsChanged,
                      Permission permissions,
                      bool? hasSettings)
        {
            m_displayName = name;
            m_appId = appId;
            m_developerName = developerName;
            m_type = type;
            m_size = size;
            m_latestInternalVersionNumber = latestInternalVersionNumber;
            m_latestVersionName = latestVersionName;
            // The flag counts only when some permission bit is set: with permissionsChanged true
            // and permissions equal to zero, PermissionsChanged is false.
            m_permissionsChanged = permissionsChanged && (uint) permissions != 0;
            m_permissions = permissions;
            // A null hasSettings is read as false.
            m_hasSettings = hasSettings.GetValueOrDefault(false);
            // The key uses the same update type as Connect queue items, with the Guid's default
            // text as its value. It reads the AppId property, so m_appId must already be assigned
            // at this step.
            m_updateKey = new UpdateKey(UpdateType.ConnectItem, AppId.ToString ());
        }
    }
}

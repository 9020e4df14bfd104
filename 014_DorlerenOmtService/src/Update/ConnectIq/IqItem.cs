/*
 * Immutable description of an app: its latest version, size, type, permissions and settings flag,
 * keyed by its app id.
 */
using System;
using Networking.ITServices.Dto.ConnectIq;

namespace Dorleren.Omt.Service.Update.ConnectIq
{
	public class IqItem : IIqItem, IUpdate
	{
		public IqItem(string name, Guid appId, string developerName, AppType type, long size, uint latestInternalVersionNumber,
		              string latestVersionName, bool permissionsChanged, Permission[] permissions, bool? hasSettings)
		{
			m_displayName = name;
			m_appId = appId;
			m_developerName = developerName;
			m_type = type;
			m_size = size;
			m_latestInternalVersionNumber = latestInternalVersionNumber;
			m_latestVersionName = latestVersionName;
			// The permission change flag holds only when at least one permission is listed, so
			// true with an empty array stays false; the array is read only when the flag passed in
			// is true.
			m_permissionsChanged = permissionsChanged && permissions.Length > 0;
			m_permissions = permissions;
			// An unknown settings state counts as no settings.
			m_hasSettings = hasSettings ?? false;
			// The key value is the app Guid in its default string form, so items for the same app
			// share one key.
			m_updateKey = new UpdateKey(UpdateType.ConnectItem, AppId.ToString());
		}

		public IUpdateKey UpdateKey
		{
			get { return m_updateKey; }
		}

		public string DisplayName
		{
			get { return m_displayName; }
		}

		public Guid AppId
		{
			get { return  m_appId; }
		}

		public string DeveloperName
		{
			get { return m_developerName; }
		}

		public AppType Type
		{
			get { return m_type; }
		}

		public long Size
		{
			get { return m_size; }
		}

		public uint LatestInternalVersionNumber
		{
			get { return m_latestInternalVersionNumber; }
		}

		public string LatestVersionName
		{
			get { return m_latestVersionName; }
		}

		public bool PermissionsChanged
		{
			get { return m_permissionsChanged; }
		}

		/// <summary>
		/// Returns the stored array itself, so changes made to it show up in this item.
		/// </summary>
		public Permission[] Permissions
		{
			get { return m_permissions; }
		}

		public bool HasSettings
		{
			get { return m_hasSettings; }
		}

		private readonly IUpdateKey m_updateKey;

		private readonly string m_displayName;

		private readonly Guid m_appId;

		private readonly string m_developerName;

		private readonly AppType m_type;

		private readonly long m_size;

		private readonly uint m_latestInternalVersionNumber;

		private readonly string m_latestVersionName;

		private readonly bool m_permissionsChanged;

		private readonly Permission[] m_permissions;

		private readonly bool m_hasSettings;
	}
}

using System.IO;
using Dorleren.Omt.Service.Download;
using Networking.Omt.Dto.ApplicationService;

namespace Dorleren.Omt.Service.Update.Application
{
	/// <summary>
	/// Application update built from the service response; the download link comes from
	/// absoluteUrl, not from the response URL.
	/// </summary>
	public class ApplicationUpdate : IApplicationUpdate, IUpdate
	{
		public ApplicationUpdate(ApplicationUpdateResponse response, string appName, string absoluteUrl)
		{
			m_applicationName = appName;
			m_newVersionNumber = response.VersionNumber;
			m_isRequired = response.IsRequiredUpdate;
			m_canInstallSilently = response.CanInstallSilently;

			// Key example: app "Tool" at version "5.2" gives "Tool.5.2".
			var updateKeyValue = appName + "." + m_newVersionNumber;
			m_updateKey = new UpdateKey(UpdateType.Application, updateKeyValue);

			// Only the file name part of the response URL is kept, for example "setup.exe" from
			// ".../files/setup.exe".
			m_fileName = Path.GetFileName(response.FileUrl.Url);               
			// absoluteUrl must be a valid absolute URI, otherwise the Uri constructor throws.
			m_downloadable = new Downloadable(m_updateKey, new System.Uri(absoluteUrl), null, null, response.FileUrl.Md5, response.FileUrl.Size);
		}

		public IUpdateKey UpdateKey
		{
			get { return m_updateKey; }
		}

		public string DisplayName
		{
			get { return m_applicationName; }
		}

		public string ApplicationName
		{
			get { return m_applicationName; }
		}

		public string NewVersionNumber
		{
			get { return m_newVersionNumber; }
		}

		public bool IsRequiredUpdate
		{
			get { return m_isRequired; }
		}

		public bool CanInstallSilently
		{
			get { return m_canInstallSilently; }
		}

		public string FileName
		{
			get { return m_fileName; }
		}

		public IDownloadable Downloadable
		{
			get { return m_downloadable; }
		}

		private readonly IUpdateKey m_updateKey;

		private readonly string m_applicationName;
		private readonly string m_newVersionNumber;
		private readonly bool m_isRequired;
		private readonly bool m_canInstallSilently;
		private readonly string m_fileName;
		private readonly string m_absoluteUrl;
		private readonly IDownloadable m_downloadable;
	}
}

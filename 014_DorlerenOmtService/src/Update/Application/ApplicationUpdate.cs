/*
 * Application update built from a server response and stored with data-contract serialization. The
 * constructor derives an update key from the application name and the new version. It also builds
 * a downloadable that points at the given absolute URL and carries the response's checksum and
 * size. All state lives in readonly fields marked as data members. The known types let the
 * serializer restore the interface-typed key and downloadable.
 */
using System.IO;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Download;
using Networking.Omt.Dto.ApplicationService;

namespace Dorleren.Omt.Service.Update.Application
{
	[DataContract]
	[KnownType(typeof(UpdateKey))]
	[KnownType(typeof(Downloadable))]
	[KnownType(typeof(Map.AdditionalContent))]
	public class ApplicationUpdate : IApplicationUpdate, IUpdate
	{
		public ApplicationUpdate(ApplicationUpdateResponse response, string appName, string absoluteUrl)
		{
			m_applicationName = appName;
			m_newVersionNumber = response.VersionNumber;
			m_isRequired = response.IsRequiredUpdate;
			m_canInstallSilently = response.CanInstallSilently;

			// For app "Foo" and version "2.1" the key value is "Foo.2.1"; a null version leaves
			// the part after the dot empty.
			var updateKeyValue = appName + "." + m_newVersionNumber;
			m_updateKey = new UpdateKey(UpdateType.Application, updateKeyValue);

			// Only the last path segment of the response's file URL is kept as the file name; the
			// download itself uses absoluteUrl.
			m_fileName = Path.GetFileName(response.FileUrl.Url);               
			m_downloadable = new Downloadable(m_updateKey, new System.Uri(absoluteUrl), null, null, response.FileUrl.Md5, response.FileUrl.Size);
		}

		public IUpdateKey UpdateKey
		{
			get { return m_updateKey; }
		}

		/// <summary>
		/// DisplayName and ApplicationName both return the same application name.
		/// </summary>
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

		[DataMember(Order = 0, Name = "UpdateKey")]
		private readonly IUpdateKey m_updateKey;

		[DataMember(Order = 1, Name = "ApplicationName")]
		private readonly string m_applicationName;
		[DataMember(Order = 2, Name = "NewVersionNumber")]
		private readonly string m_newVersionNumber;
		[DataMember(Order = 3, Name = "IsRequired")]
		private readonly bool m_isRequired;
		[DataMember(Order = 4, Name = "CanInstallSilently")]
		private readonly bool m_canInstallSilently;
		[DataMember(Order = 5, Name = "FileName")]
		private readonly string m_fileName;
		[DataMember(Order = 6, Name = "AbsoluteUrl")]
		private readonly string m_absoluteUrl;
		[DataMember(Order = 7, Name = "Downloadable")]
		private readonly IDownloadable m_downloadable;
	}
}

namespace Dorleren.Omt.Service.Marine
{
	using Download;
	using Update;

	/// <summary>
	///     A piece of downloadable content that should be installed on the computer or a unit.
	/// </summary>
	public interface IContentDeliverable
	{
		/// <summary>
		///     The identifier of this content.
		/// </summary>
		IUpdateKey UpdateKey { get; }

		/// <summary>
		///     The download host urls for this content.
		/// </summary>
		IDownloadHosts DownloadHosts { get; }

		/// <summary>
		///     The url to get the manifest for this content.
		/// </summary>
		System.Uri ManifestUrl { get; }

		/// <summary>
		///     The downloadable file for this content.
		/// </summary>
		IDownloadable Downloadable { get; }

		/// <summary>
		///     The md5 of the downloadable file.
		/// </summary>
		string Md5 {get;}
	}
}

/*
 * Pairs a deliverable with its own update key and part number. Download hosts, manifest URL,
 * downloadable and MD5 are read through to the wrapped deliverable on each access rather than
 * stored here.
 */
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
	/// <summary>
	/// Chart image can have "additions" which are just a list of items with
	/// part number, product key, and the downloadable.
	/// </summary>
	public class ChartAddition : IContentDeliverable
	{
		private readonly IUpdateKey m_updateKey;
		private readonly IContentDeliverable m_deliverable;
		private readonly string m_partNumber;

		public string PartNumber
		{
			get
			{
				return m_partNumber;
			}
		}

		public IUpdateKey UpdateKey
		{
			get
			{
				return m_updateKey;
			}
		}

		/// <summary>
		/// Forwarded on each read, so this returns whatever the wrapped deliverable currently
		/// returns.
		/// </summary>
		public Download.IDownloadHosts DownloadHosts
		{
			get
			{
				return m_deliverable.DownloadHosts;
			}
		}

		public System.Uri ManifestUrl
		{
			get
			{
				return m_deliverable.ManifestUrl;
			}
		}

		public Download.IDownloadable Downloadable
		{
			get
			{
				return m_deliverable.Downloadable;
			}
		}

		public string Md5
		{
			get
			{
				return m_deliverable.Md5;
			}
		}

		/// <summary>
		/// Arguments are checked in order, so the first invalid one decides which exception is
		/// thrown.
		/// </summary>
		public ChartAddition(IUpdateKey updateKey, string partNumber, IContentDeliverable deliverable)
		{
			if (updateKey == null)
			{
				throw new System.ArgumentNullException("updateKey");
			}

			// Whitespace-only part numbers are rejected as well as null and empty ones.
			if (string.IsNullOrWhiteSpace(partNumber))
			{
				throw new System.ArgumentException("partNumber can not be null");
			}

			if (deliverable == null)
			{
				throw new System.ArgumentNullException("deliverable");
			}

			m_updateKey = updateKey;
			m_partNumber = partNumber;
			m_deliverable = deliverable;
		}
	}
}

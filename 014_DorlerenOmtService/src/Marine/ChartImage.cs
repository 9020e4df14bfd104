using Dorleren.Omt.Service.Update;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Marine
{
	/// <summary>
	/// Represents a chart image from the download queue
	/// </summary>
	public class ChartImage
	{
		private readonly IUpdateKey m_updateKey;
		private readonly IContentDeliverable m_deliverable;
		private readonly List<ChartAddition> m_additions;
		private readonly string m_partNumber;
		private readonly Uri m_previewUrl;

		/// <summary>
		/// Gets the update key
		/// </summary>
		public IUpdateKey UpdateKey
		{
			get
			{
				return m_updateKey;
			}
		}

		/// <summary>
		/// Gets the part number for this image
		/// </summary>
		public string PartNumber
		{
			get
			{
				return m_partNumber;
			}
		}

		/// <summary>
		/// Gets the deliverable for this image
		/// </summary>
		public IContentDeliverable Deliverable
		{
			get
			{
				return m_deliverable;
			}
		}

		/// <summary>
		/// Gets the additions for this chart
		/// </summary>
		public IReadOnlyList<ChartAddition> Additions
		{
			get
			{
				// Callers get a read-only view and cannot change the additions.
				return m_additions.AsReadOnly();
			}
		}

		public Uri PreviewUrl
		{
			get
			{
				return m_previewUrl;
			}
		}

		public ChartImage(IUpdateKey updateKey, string partNumber, IContentDeliverable deliverable, Uri preview, IEnumerable<ChartAddition> additions)
		{
			if (updateKey == null)
			{
				throw new ArgumentNullException("updateKey");
			}

			if (string.IsNullOrWhiteSpace(partNumber))
			{
				throw new ArgumentException("partNumber can not be empty");
			}

			if (deliverable == null)
			{
				throw new ArgumentNullException("deliverable");
			}

			m_updateKey = updateKey;
			m_partNumber = partNumber;
			m_deliverable = deliverable;
			// Null additions become an empty list, so Additions is never null.
			m_additions = additions?.ToList() ?? new List<ChartAddition>();
			// The preview link may be null; it is not checked.
			m_previewUrl = preview;
		}
	}
}

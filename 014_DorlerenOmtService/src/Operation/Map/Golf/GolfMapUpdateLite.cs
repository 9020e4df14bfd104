/*
 * Flattens a piece of map content into a fixed summary: display name, part number, total byte
 * size, preview image and the part number it replaces. Instances come only from FromMapContent. It
 * rejects null content or content with no part number, adds up the sizes, and then calls the
 * private constructor.
 */
using System;
using System.Linq;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
	public class GolfMapUpdateLite
	{
		private readonly string m_displayName;
		private readonly string m_partNumber;
		private readonly long m_size;
		private readonly Uri m_previewImageUrl;
		private readonly string m_partNumberToReplace;

		public string DisplayName => m_displayName;
		public string PartNumber => m_partNumber;
		public long Size => m_size;
		public Uri PreviewImageUrl => m_previewImageUrl;
		public string PartNumberToReplace => m_partNumberToReplace;

		public static GolfMapUpdateLite FromMapContent(IMapContent content)
		{
			if (content == null)
			{
				throw new ArgumentNullException(nameof(content));
			}

			if (content.PartNumber == null)
			{
				throw new ArgumentException($"Content {content.DisplayName} has no part number");
			}

			// The size is the image plus every additional item, with unknown item sizes counted as
			// 0. For example, an image of 800 with items of 150 and null gives 950.
			var size = content.ImageSize + content.AdditionalContent.Sum(x => x.Size ?? 0);
			return new GolfMapUpdateLite(content.DisplayName, content.PartNumber, size, content.PreviewImage, content.PartNumberToReplace);
		}

		private GolfMapUpdateLite(string name, string partNumber, long size, Uri previewUrl, string partNumberToReplace)
		{
			m_displayName = name;
			m_partNumber = partNumber;
			m_size = size;
			m_previewImageUrl = previewUrl;
			m_partNumberToReplace = partNumberToReplace;
		}
	}
}

/*
 * Compact serializable summary of one golf map content item: display name, part number, total
 * size, preview image link and the part number it replaces. Instances come only from
 * FromMapContent, because the constructor is private. That factory checks the content, adds the
 * image size to the sizes of all additional content, and passes the values to the constructor,
 * which just stores them.
 */
using Dorleren.Omt.Service.Update.Map;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
    [DataContract]
    public class GolfMapUpdateLite
    {
        [DataMember(Order = 0, Name = "DisplayName")]
        private readonly string m_displayName;
        [DataMember(Order = 1, Name = "PartNumber")]
        private readonly string m_partNumber;
        [DataMember(Order = 2, Name = "Size")]
        private readonly long m_size;
        [DataMember(Order = 3, Name = "PreviewImageUrl")]
        private readonly Uri m_previewImageUrl;
        [DataMember(Order = 4, Name = "PartNumberToReplace")]
        private readonly string m_partNumberToReplace;

        public string DisplayName => m_displayName;
        public string PartNumber => m_partNumber;
        public long Size => m_size;
        public Uri PreviewImageUrl => m_previewImageUrl;
        public string PartNumberToReplace => m_partNumberToReplace;

        public static GolfMapUpdateLite FromMapContent(IMapContent content)
        {
            if(content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            // Only a null part number is rejected; an empty string passes. DisplayName appears
            // only in the exception message.
            if(content.PartNumber == null)
            {
                throw new ArgumentException(string.Format("Content {0} has no part number", content.DisplayName));
            }

            // Additional items with no size count as zero. For example, an image size of 500 with
            // extras sized 200, null and 50 gives 750.
            long size = content.ImageSize + content.AdditionalContent.Sum(x => x.Size ?? 0);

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

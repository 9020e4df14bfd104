/*
 * Immutable set of three display strings for a piece of content; the constructor's displayName
 * argument is stored as FileName.
 */
namespace Dorleren.Omt.Express.Models
{
    public class ContentDisplayInfo
    {
        public string ContentName { get; }
        public string FileName { get; }
        public string FileSize { get; }

        public ContentDisplayInfo(string contentName, string displayName, string fileSize)
        {
            ContentName = contentName;
            FileName = displayName;
            FileSize = fileSize;
        }
    }
}

/*
 * Describes extra downloadable content with a locale and part number. BuildFileName returns a file
 * name for an XmlDevice, and its flag defaults to false.
 */
using Dorleren.Omt.Service.Download;

using DeviceXmlUtil;

namespace Dorleren.Omt.Service.Update.Map
{
    public interface IAdditionalContent : IDownloadable
    {
        string Locale { get; }

        string PartNumber { get; }

        bool IsReinstallOnly { get; }

        string ContentType { get; }

        string BuildFileName(XmlDevice xmlDevice, bool forceUseUrlFilename = false);
    }
}

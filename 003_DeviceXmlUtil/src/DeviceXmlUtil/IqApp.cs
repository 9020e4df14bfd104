/*
 * Reads an app entry from IQ extension XML: a required name, a store identifier and an optional
 * media cache size.
 */
using System;
using System.Xml.Linq;

namespace DeviceXmlUtil
{
    public class IqApp
    {
        public IqApp(XElement element)
        {
            Name = element.Element(Namespaces.IqExt + "AppName").Value;
            // Missing or malformed StoreId text gives Guid.Empty.
            _ = Guid.TryParse(element.Element(Namespaces.IqExt + "StoreId")?.Value, out Guid g);
            StoreId = g;

            // MediaCacheSize stays null unless the text parses as a long.
            if (long.TryParse(element.Element(Namespaces.IqExt + "MediaCacheSize")?.Value, out long l))
            {
                MediaCacheSize = l;
            }
        }

        public string Name { get; }
        public Guid StoreId { get; }
        public long? MediaCacheSize { get; }
    }
}

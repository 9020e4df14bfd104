/*
 * Reads device-level settings from either namespace version: an optional number, a flag for
 * ejecting after a firmware transfer, and the list of active items.
 */
using System.Collections.Immutable;
using System.Linq;
using System.Xml.Linq;

namespace DeviceXmlUtil
{
    public class DeviceExtension
    {
        public DeviceExtension(XElement element)
        {
            // The V1 Ifix wins when both exist; missing or non-numeric text leaves Ifix null.
            if (long.TryParse(element.Element(Namespaces.DeviceExtensionsV1 + "Ifix")?.Value
                ?? element.Element(Namespaces.DeviceExtensionsV2 + "Ifix")?.Value, out long l))
            {
                Ifix = l;
            }

            // Only the V1 element is read; missing or unparsable text gives false.
            _ = bool.TryParse(element.Element(Namespaces.DeviceExtensionsV1 + "EjectAfterFirmwareTransfer")?.Value, out bool eject);
            EjectAfterFirmwareTransfer = eject;

            // Active items come only from the V2 namespace; none present gives an empty array.
            ActiveItems = element
                .Elements(Namespaces.DeviceExtensionsV2 + "ActiveItem")
                .Select(i => new ActiveItem(i))
                .ToImmutableArray();
        }

        public long? Ifix { get; }
        public bool EjectAfterFirmwareTransfer { get; }
        public ImmutableArray<ActiveItem> ActiveItems { get; }
    }
}

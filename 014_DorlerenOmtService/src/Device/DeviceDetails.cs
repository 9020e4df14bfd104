/*
 * Init-only property bag holding the details looked up for a device, such as serial number,
 * graphics, capabilities, storage, support link and update flags, filled by an object initializer
 * and read through the details interface.
 */
using System;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    public class DeviceDetails : IDeviceDetails
    {
        /// <inheritdoc />
        public string SerialNumber { get; init; }

        /// <inheritdoc />
        public string GraphicPath { get; init; }

        /// <inheritdoc />
        public IBasicCapabilities Capabilities { get; init; }

        /// <inheritdoc />
        public ExpansionType ExpansionType { get; init; }

        /// <inheritdoc />
        public MapStorageLocation MapStorageLocation { get; init; }

        /// <inheritdoc />
        public Uri SupportPageUrl { get; init; }

        /// <inheritdoc />
        public string RegisteredDeviceModel { get; init; }

        /// <summary>
        /// Nullable, so an unset value stays distinct from false.
        /// </summary>
        public bool? SupportsConnect { get; init; }

        /// <inheritdoc />
        public bool NeedsUpdateTxt { get; init; }

        /// <inheritdoc />
        public MapUpdateType MapUpdateType { get; init; }

        /// <inheritdoc />
        public XmlRepair XmlRepair { get; init; }

        /// <summary>
        /// Defaults to an empty list, so Manuals is not null unless an initializer sets it so.
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<Dorleren.Omt.Service.Utility.IHyperlink> Manuals { get; init; } = new System.Collections.Generic.List<Dorleren.Omt.Service.Utility.IHyperlink>();
    }
}

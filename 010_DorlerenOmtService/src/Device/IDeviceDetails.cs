using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Represents an interface for storing device details.
    /// </summary>
    public interface IDeviceDetails
    {
        /// <summary>
        /// Gets the serialnumber for the device.
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Gets the path to the device graphic.
        /// </summary>
        string GraphicPath { get; }

        /// <summary>
        /// Gets the type of expansion media the device supports.
        /// </summary>
        ExpansionType ExpansionType { get; }

        /// <summary>
        /// Gets the location where the map data is stored on the device (internal or SD).
        /// </summary>
        MapStorageLocation MapStorageLocation { get; }

        /// <summary>
        /// Gets the device support page URL.
        /// </summary>
        Uri SupportPageUrl { get; }

        /// <summary>
        /// Gets a collection of related manuals for the device.
        /// </summary>
        IReadOnlyCollection<IHyperlink> Manuals { get; }

        /// <summary>
        /// Gets a Description for the Device.
        /// </summary>
        string RegisteredDeviceModel { get; }

        /// <summary>
        /// Gets the features and capabilities of the device.
        /// </summary>
        IBasicCapabilities Capabilities { get; }

        /// <summary>
        /// Gets a boolean indicating whether or not the device requires the update.txt file
        /// </summary>
        bool NeedsUpdateTxt { get; }
    }
}

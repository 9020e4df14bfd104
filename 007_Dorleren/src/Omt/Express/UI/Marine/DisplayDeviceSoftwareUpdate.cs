using Dorleren.Omt.Express.Properties;
using Networking.Omt.Dto.DeviceSoftware;
using System;

namespace Dorleren.Omt.Express.UI.Marine;

/// <summary>
/// Device software update view model
/// </summary>
public class DisplayDeviceSoftwareUpdate : IDisplayDeviceSoftwareUpdate
{
    private readonly string _displayName;
    private readonly DeviceSoftwareUpdate _deviceSoftwareUpdate;

    /// <summary>
    /// Product label
    /// </summary>
    public string DisplayLabel => Resources.SoftwareUpdateSingle;

    /// <summary>
    /// Product display name, normally "Product, Version"
    /// </summary>
    public string DisplayName => _displayName;

    /// <summary>
    /// The wrapped software update
    /// </summary>
    public DeviceSoftwareUpdate DeviceSoftwareUpdate => _deviceSoftwareUpdate;

    /// <summary>
    /// Creates a new software update view model
    /// </summary>
    /// <param name="update"></param>
    public DisplayDeviceSoftwareUpdate(DeviceSoftwareUpdate update)
    {
        _deviceSoftwareUpdate = update ?? throw new ArgumentNullException(nameof(update));
        // For example, product "Alpha" with version "2.1" gives "Alpha 2.1".
        _displayName = _deviceSoftwareUpdate.ProductName + " " + update.Version;
    }
}

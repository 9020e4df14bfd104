/*
 * Shared add-device types: the string field being entered, the kinds of setup-complete items, and
 * a delegate that narrows device candidates.
 */
using System.Collections.Generic;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public enum StringParameter
    {
        DeviceName,
        Email,
        PhoneNumber,
        UserName
    };

    public enum SetupCompleteItemType
    {
        Title,
        Tip
    }

    /// <summary>
    /// Takes the attached, newly found and stored devices, and returns the device infos to keep.
    /// </summary>
    public delegate IEnumerable<IDeviceInfo> DeviceFilter(IEnumerable<IDeviceInfo> attachedDevices, IEnumerable<IDeviceInfo> newDevices, IEnumerable<IClientDevice> repoDevices);
}

using ANT_Managed_Library.ANTFS;
using Utilities;

namespace DeviceManagement.Ant;

/// <summary>
/// Info about an ANT device that has been detected and could be connected to
/// based on device info.
/// </summary>
internal abstract class AntDevice : Device, IAntDevice
{
    /// <summary>
    /// The base id is the unit id as a decimal string, and the base date starts at
    /// DateTime.MinValue.
    /// </summary>
    public AntDevice(ANTFS_SearchResults sr, PairingStatus pairingStatus, DeviceType deviceType)
        : base(sr.DeviceParameters.DeviceID.ToString(), deviceType, DateTime.MinValue)
    {
        Model = sr.FriendlyName;
        UnitId = sr.DeviceParameters.DeviceID;
        MfgId = sr.DeviceParameters.ManufacturerID;
        AntDeviceType = sr.DeviceParameters.DeviceType;
        PairingStatus = pairingStatus;
        // The pairing and data-available flags are read once from the search result and never
        // refresh afterwards.
        IsPairingEnabled = sr.DeviceParameters.IsPairingEnabled();
        IsDataAvailable = sr.DeviceParameters.IsDataAvailable();
    }

    public uint UnitId { get; }
    public string Model { get; }
    public ushort MfgId { get; }
    public ushort AntDeviceType { get; }
    public PairingStatus PairingStatus { get; }
    public bool IsPairingEnabled { get; }
    public bool IsDataAvailable { get; }
}

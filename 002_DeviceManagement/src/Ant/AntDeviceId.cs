namespace DeviceManagement.Ant;

/// <summary>
/// IMPORTANT: Unit Id alone is NOT unique, but unit id and model name combination are.
/// </summary>
public record AntDeviceId(
    uint UnitID,
    string Model,
    ushort DeviceType,
    ushort MfgId)
{
    /// <summary>
    /// Matches on UnitID alone. Model, DeviceType and MfgId play no part in equality or hashing.
    /// </summary>
    internal class UnitIdComparer : IEqualityComparer<AntDeviceId>
    {
        public bool Equals(AntDeviceId? x, AntDeviceId? y)
        {
            return x.UnitID == y.UnitID;
        }

        public int GetHashCode(AntDeviceId obj)
        {
            return obj.UnitID.GetHashCode();
        }
    }
}

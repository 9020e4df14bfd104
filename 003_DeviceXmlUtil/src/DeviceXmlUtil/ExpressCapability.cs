namespace DeviceXmlUtil;

/// <summary>
/// A device function this program can start on the device, which the device XML says it has or
/// lacks.
/// </summary>
public enum ExpressCapability
{
    FactoryReset,
    PairingMode
}

using System;

namespace DeviceXmlUtil;

/// <summary>
/// The TransferDirection of a data type file, as the device XML names it; InputOutput is both.
/// </summary>
[Flags]
public enum TransferDirection
{
    InputToUnit = 1,
    OutputFromUnit = 2,
    InputOutput = InputToUnit | OutputFromUnit
}

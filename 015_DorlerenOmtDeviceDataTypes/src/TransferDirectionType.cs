/*
 * Transfer direction flags; InputOutput is the two single directions combined.
 */
using System;

namespace Dorleren.Omt.Device.DataTypes
{
    [Flags]
    public enum TransferDirectionType
    {
        Unknown = 0,
        InputToUnit = 1,
        OutputFromUnit = 2,
        InputOutput = 3
    }
}

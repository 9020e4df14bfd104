using System;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Represents the direction in which a directory handle can be used. 
    /// </summary>
    [Flags]
    public enum TransferDirectionType
    {
        /// <summary>
        /// Flags, so InputOutput is 3, and a check for one direction should test that bit rather
        /// than require equality.
        /// </summary>
        Unknown = 0,
        InputToUnit = 1, 
        OutputFromUnit = 2,
        InputOutput = InputToUnit | OutputFromUnit
    }
}

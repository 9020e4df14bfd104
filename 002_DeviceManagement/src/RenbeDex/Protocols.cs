using System;

namespace DeviceManagement.RenbeDex
{
    /// <summary>
    ///  Flags communicating what protocols the device supports.
    /// </summary>
    [Flags]
    public enum Protocols : uint
    {
        /// <summary>
        /// Device doesn't support any protcols
        /// </summary>
        None = 0,
        /// <summary>
        /// Each capability is one bit of the device's 32-bit protocol mask; for example, 0x0403
        /// means workout transfer, workout send and set time.
        /// </summary>
        SupportsWorkoutTransfer = 1 << 0,
        SupportsWorkoutSend = 1 << 1,
        SupportsFitnessCourseTransfer = 1 << 2,
        SupportsFitnessCourseSend = 1 << 3,
        SupportsFitnessHistoryTransfer = 1 << 4,
        SupportsUserProfileTransfer = 1 << 5,
        SupportsUserProfileSend = 1 << 6,
        SupportsSendActivityGoals = 1 << 7,
        SupportsProductInventory = 1 << 8,
        SupportsCalorieBurnData = 1<<9,
        SupportsSetTime = 1<<10,
        SupportsSetLocalTime = 1<<11,
        /// <summary>
        /// Bit 12 is the highest bit defined; any higher bits from the device are kept but have no
        /// name.
        /// </summary>
        SupportsRemount = 1<<12
    }
}

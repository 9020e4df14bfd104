/*
 * Combinable inventory state flags, each a distinct power of two.
 */
using System;

namespace DeviceManagement.RenbeDex
{
    [Flags]
    internal enum InventoryType
    {
        None = 0,
        Erased = 1,
        Removable = 2,
        Removed = 4,
        UserUpdatable = 8,
        InProgress = 16
    }
}

/*
 * Flag values naming Dlc kinds; None is zero and kinds combine bitwise.
 */
using System;

namespace Dorleren.Omt.Express.Models
{
    [Flags]
    public enum DlcCategory
    {
        None = 0,

        Garage = 1,

        SafetyCamera = 2,
    }
}

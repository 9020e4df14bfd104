/*
 * Flag values for install targets; DeviceAndComputer combines both bits, giving 3.
 */
using System;

namespace Dorleren.Omt.Express.Models
{
    [Flags]
    public enum InstallationOptions
    {
        None = 0,
        Device = 1,
        Computer = 2,

        DeviceAndComputer = (Device | Computer),
    }
}

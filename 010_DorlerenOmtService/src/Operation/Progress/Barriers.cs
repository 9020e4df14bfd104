/*
 * Bit flags; None is zero and WaitingForDeviceAntSearch occupies bit 0x01.
 */
using System;

namespace Dorleren.Omt.Service.Operation.Progress
{
  [Flags]
  public enum Barriers
  {
    None = 0,
    WaitingForDeviceAntSearch = 0x01
  }
}

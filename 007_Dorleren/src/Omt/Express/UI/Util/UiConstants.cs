using System;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// Shortest times that a busy indicator stays up, so that quick work does not make it flicker.
    /// </summary>
    public static class UiConstants
    {
        public static readonly TimeSpan MiniumExecutionTimeShort = TimeSpan.FromMilliseconds(500);

        public static readonly TimeSpan MiniumExecutionTimeLong = TimeSpan.FromSeconds(1.5);
    }
}

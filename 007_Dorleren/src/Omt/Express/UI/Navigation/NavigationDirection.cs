using System;

namespace Dorleren.Omt.Express.UI.Navigation
{
    [Flags]
    public enum NavigationDirection
    {
        /// <summary>
        /// Forward is bit 1 (value 2). Backward equals 3 and Root is bit 2 (value 4), so each can be
        /// told apart by value.
        /// </summary>
        Forward = 1 << 1,
        Backward = 1 << 0 | 1 << 1,
        Root = 1 << 2
    }
}

using System;

namespace Dorleren.Omt.Express.UI.Navigation
{
    [Flags]
    public enum NavigationDirection
    {
        /// <summary>
        /// Forward is bit 1 (value 2). Backward and Root both equal 3 and cannot be told apart by
        /// value.
        /// </summary>
        Forward = 1 << 1,
        Backward = 1 << 0 | 1 << 1,
        Root = 1 << 0 | 1 << 1
    }
}

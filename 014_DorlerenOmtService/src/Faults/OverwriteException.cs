using System;
using System.Collections.Generic;
using System.Linq;


namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// Indicates that a non-mass storage driver type file already exist.
    /// Inherit the exception class, because following throw and catch other subclasses of exception.
    /// </summary>
    public class OverwriteException : Exception
    {
        public IReadOnlyList<string> Paths { get; }

        /// <summary>
        /// A null array becomes an empty list, so Paths is never null; the list is a copy of the
        /// array.
        /// </summary>
        public OverwriteException(params string[] paths)
        {
            Paths = paths?.ToList() ?? new List<string>();
        }
    }
}

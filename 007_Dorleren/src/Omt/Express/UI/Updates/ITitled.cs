using System;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// A simple interface that provides an object with a <see cref="String"/> that represents
    /// a title.
    /// </summary>
    public interface ITitled
    {
        /// <summary>
        /// The <see cref="String"/> that represents a title.
        /// </summary>
        String Title { get; }
    }
}

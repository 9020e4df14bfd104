using System;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// The types of value that fit fields might have
    /// </summary>
    public enum FitValueType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// Boolean
        /// </summary>
        Bool
    };
}

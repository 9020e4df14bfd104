/*
 * Defines the map update kinds and two parallel map update contracts, both IUpdate and ILicensed.
 * UpdateType here is a MapUpdateType, distinct from UpdateKey.UpdateType.
 */
using System;
using System.ComponentModel;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// DefaultValue is only metadata. default(MapUpdateType) is Unspecified because it is the first
    /// member, with value zero.
    /// </summary>
    [DefaultValue(MapUpdateType.Unspecified)]
    public enum MapUpdateType
    {
        /// <summary>Just as GPX_SIMPLE_RASTER_MAP_UPDATE_TYPE_UNSPECIFIED, since it is required by protocol buffer.</summary>
        Unspecified,

        Lifetime,

        Onetime,

        NuMapsGuarantee,

        Purchasable
    }

    public interface IMapUpdate : IUpdate, ILicensed
    {
        bool IsReinstall { get; }

        string PartNumber { get; }

        string ProductKey { get; }

        MapUpdateType UpdateType { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        string ProductGroup { get; }

        string DisplayLocale { get; }

        DateTime? ExpirationDate { get; }
    }

    /// <summary>
    /// Repeats the members of IMapUpdate instead of inheriting them, so it cannot be passed where
    /// IMapUpdate is expected. It lacks DisplayLocale and adds download and release-note members.
    /// </summary>
    public interface IPreloadedMapUpdate : IUpdate, ILicensed
    {
        bool IsReinstall { get; }

        string PartNumber { get; }

        string ProductKey { get; }

        MapUpdateType UpdateType { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        string ProductGroup { get; }

        bool CanAutoStartDownload { get; }

        string ReleaseNotes { get; }

        DateTime? ExpirationDate { get; }

        IPreloadedMapUpdate AsReinstall();
    }
}

using System;
using System.ComponentModel;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// A basic interface for all types of map updates.
    /// </summary>
    public interface IMapUpdate : IUpdate, ILicensed
    {
        /// <summary>
        /// Gets a value indicating whether this object is reinstall.
        /// </summary>
        ///
        /// <value>
        /// true if this object is reinstall, false if not.
        /// </value>
        bool IsReinstall { get; }

        /// <summary>
        /// Gets the part number.
        /// </summary>
        ///
        /// <value>
        /// The part number.
        /// </value>
        string PartNumber { get; }

        /// <summary>
        /// Gets the product key.
        /// </summary>
        ///
        /// <value>
        /// The product key.
        /// </value>
        string ProductKey { get; }

        /// <summary>
        /// Gets the type of the update.
        /// </summary>
        ///
        /// <value>
        /// The type of the update.
        /// </value>
        MapUpdateType UpdateType { get; }

        /// <summary>
        /// Gets the major version of this map.
        /// </summary>
        ///
        /// <value>
        /// The major version of this map.
        /// </value>
        int MajorVersion { get; }

        /// <summary>
        /// Gets the minor version of this map.
        /// </summary>
        ///
        /// <value>
        /// The minor version of this map.
        /// </value>
        int MinorVersion { get; }

        /// <summary>
        /// Gets the name of the product group.
        /// </summary>
        ///
        /// <value>
        /// The name of the product group.
        /// </value>
        string ProductGroup { get; }

        /// <summary>
        /// Gets the display locale. IMapUpdates are grouped by locale. For
        /// example, when installing europe detailed, there are many different
        /// languages to choose from. To display the languages, group the map
        /// updates by their locale.
        /// </summary>
        string DisplayLocale { get; }

        /// <summary>
        /// Gets the expiration date of the map.
        /// </summary>
        ///
        /// <value>
        /// The expiration date.
        /// </value>
        DateTime? ExpirationDate { get; }
    }

    /// <summary>
    /// The style of update
    /// </summary>
    [DefaultValue(MapUpdateType.Unspecified)]
    public enum MapUpdateType
    {
        /// <summary>
        /// Default if no update type specified
        /// </summary>
        Unspecified,

        /// <summary>
        /// The map can be reinstalled for free after it is installed the first time
        /// </summary>
        Lifetime,

        /// <summary>
        /// The map can only be installed once
        /// </summary>
        Onetime,

        /// <summary>
        /// These maps can be re-installed even on a computer that does not currently have the product
        /// </summary>
        NuMapsGuarantee,

        /// <summary>
        /// The product is not currently installed and can be purchased for install, these
        /// are computer AD Ons
        /// </summary>
        Purchasable
    }
}

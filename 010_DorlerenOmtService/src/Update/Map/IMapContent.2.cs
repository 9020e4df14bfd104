using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// A map content file that can be be installed onto a device or computer.
    /// </summary>
    public interface IMapContent
    {
        /// <summary>
        /// UpdateKey is an IUpdateKey, and UpdateKey is registered as a known type on
        /// IUpdateService. The concrete type can therefore cross the service boundary where the
        /// interface is declared.
        /// </summary>
        IUpdateKey UpdateKey { get; }

        /// <summary>
        /// Gets the part number of the new content
        /// </summary>
        string PartNumber { get; }

        /// <summary>
        /// Gets the part number for parent region of this map content, or this content itself.
        /// </summary>
        /// <remarks>
        /// If this content is a parent region, parent region part number and part number will be the same.
        /// If this content is a subregion, parent region part will differ from the part number.
        /// If this content is not part of a region, the parent region part number is null.
        /// This is a temporary solution until HyperionService pushes a structured list of map parts.
        /// </remarks>
        string ParentRegionPartNumber { get; }

        /// <summary>
        /// Gets the part number of the content which is replaced by this content.
        /// This is used for maps on the unit, where a subregion like City_Navigator_France_HD replaces City_NAvigator_France
        /// This is 'owned by OMT only - UPS only populates part number.
        /// </summary>
        string PartNumberToReplace { get; }

        /// <summary>
        /// Gets the displayable name for the content.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// ContentType is a plain string, like the one on IAdditionalContent. Nothing here
        /// restricts its values.
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// Gets whether or not the content is a package or an incremental update
        /// </summary>
        /// 
        /// <value>
        /// <c>true</c> if the content is a package; <c>false</c> for updates
        /// </value>
        bool IsPackage { get; }

        /// <summary>
        /// Gets whether or not the content should be recommended by default
        /// </summary>
        /// 
        /// <value>
        /// <c>true</c> if the content should be recommended; <c>false</c> if it should not.
        /// </value>
        bool IsRecommended { get; }

        /// <summary>
        /// Gets whether or not the content is only for reinstalls
        /// </summary>
        /// 
        /// <value>
        /// <c>true</c> if the content is for reinstalls only; <c>false</c> otherwise.
        /// </value>
        bool IsReinstallOnly { get; }

        /// <summary>
        /// True if this content is a sub-region.  This means
        /// that the unit will store this data as a content
        /// package but will not display it to the user as such.
        /// </summary>
        bool IsSubRegion { get; }

        /// <summary>
        /// Gets the map content locale. This is used to provided drill down support
        /// to allow differentiation by locale when a map family has multiple arabic locales
        /// available.
        /// </summary>
        ///
        /// <value>
        /// The map locale.
        /// </value>
        string Locale { get; }

        /// <summary>
        /// Gets the preview image url.
        /// </summary>
        /// 
        /// <value>
        /// The preview image URL.
        /// </value>
        Uri PreviewImage { get; }

        /// <summary>
        /// Gets the size of the preview image in bytes.
        /// </summary>
        ///
        /// <value>
        /// The size of the preview image in bytes.
        /// </value>
        long ImageSize { get; }

        /// <summary>
        /// Gets the urls for the content
        /// </summary>
        IDownloadable Downloadable { get; }

        /// <summary>
        /// Gets the list of download urls for this map content
        /// </summary>
        IDownloadHosts DownloadHosts { get; }

        /// <summary>
        /// Gets additional content which is also part of this map content.
        /// </summary>
        /// 
        /// <value>
        /// Additional content to include with the main map update.
        /// </value>
        IReadOnlyList<IAdditionalContent> AdditionalContent { get; }

        /// <summary>
        /// Gets all child regions if this map content is a map region.
        /// </summary>
        /// <value>
        /// The child regions
        /// </value>
        IReadOnlyList<IMapContent> SubRegionChildren { get; }

        /// <summary>
        /// Gets the descendants of this content
        /// </summary>
        IReadOnlyList<IMapContent> SubRegionDescendants { get; }
    }
}

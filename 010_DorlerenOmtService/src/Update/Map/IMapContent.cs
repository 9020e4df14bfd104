using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// This interface represents content which is 
    /// either responsible for or a part of a <see cref="IDeviceMapUpdate"/>
    /// (i.e. it has content type of map or nmaps)
    /// </summary>
    public interface IMapContent
    {
        /// <summary>
        /// Gets the <seealso cref="IUpdateKey"/>
        /// </summary>
        IUpdateKey UpdateKey { get; }

        /// <summary>
        /// Gets a part number which can be used to identify this content
        /// </summary>
        string PartNumber { get; }

        /// <summary>
        /// Gets the part number which this content should replace. When an update is performed, the content
        /// (or the device's corresponding data type) with this number will be replaced with this content.
        /// </summary>
        /// <remarks>This could be null if no mapping exists yet.</remarks>
        string PartNumberToReplace { get; }

        /// <summary>
        /// Gets the part-number for the parent region.
        /// </summary>
        string ParentRegionPartNumber { get; }
        
        /// <summary>
        /// Gets a localized display name for this content
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the content type determining how this content is intended to be used
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// Gets whether the download for this downloadable is an archive file (i.e. a .zip file)
        /// </summary>
        bool IsPackage { get; }

        /// <summary>
        /// Gets whether this content is the recommended based on current product line and could be ignored by the client
        /// </summary>
        bool IsRecommended { get; }

        /// <summary>
        /// Gets whether this content is only eligible for re-installation. If true, this content is not a replacement and
        /// the same <see cref="PartNumber"/> might already exist localized to a region without this property set.
        /// </summary>
        bool IsReinstallOnly { get;  }
        
        /// <summary>
        /// Gets whether this mapProduct is a sub-region and should also download its regional siblings when downloaded
        /// </summary>
        bool IsSubRegion { get; }

        /// <summary>
        /// Gets a locale describing which language content this downloadable applies to - null in the case of global or non-linguistic content
        /// </summary>
        string Locale { get; }

        /// <summary>
        /// Gets a URL which identifies a preview image for this content or null if none is available
        /// </summary>
        Uri PreviewImage { get; }

        /// <summary>
        /// Gets content which contains the image and associated content necessary to support this map on a device
        /// </summary>
        IDownloadable Downloadable { get; }

        /// <summary>
        /// Gets the download hosts from which this content can be downloaded
        /// </summary>
        IDownloadHosts DownloadHosts { get; }
        
        /// <summary>
        /// Gets the size of the image in bytes
        /// </summary>
        /// <remarks>This is a service-provided value and represents the size of the (entire) image. This has nothing to do with device data presence right now.</remarks>
        long ImageSize { get; }

        /// <summary>
        /// Gets zero or more other additional download content which will likely enable the maps to work when operating on a device
        /// </summary>
        IReadOnlyList<IAdditionalContent> AdditionalContent { get; }

        /// <summary>
        /// Gets zero or more additional maps which might also be available covering a subset of the map data for which this map covers.
        /// </summary>
        IReadOnlyList<IMapContent> SubRegionChildren { get; }

        /// <summary>
        /// Gets zero or more additional maps which might also be available covering a subset of the map data for which this map covers nested in their descendants
        /// </summary>
        IReadOnlyList<IMapContent> SubRegionDescendants { get; }
    }
}

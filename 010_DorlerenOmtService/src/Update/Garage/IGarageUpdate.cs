using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Garage
{
    /// <summary>
    /// Garage content types.
    /// </summary>
    public enum GarageContentType
    {
        /// <summary>
        /// Content is vehicle type.
        /// </summary>
        Vehicle,
        /// <summary>
        /// Content is voice type.
        /// </summary>
        Voice,
        /// <summary>
        /// Content is collection type.
        /// </summary>
        Collection
    }
    /// <summary>
    /// Content that can be downloaded from the garage.
    /// </summary>
    /// <seealso cref="IUpdate"/>
    /// <seealso cref="IDownloadable"/>
    public interface IGarageUpdate : IUpdate, IDownloadable
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        int Id { get; }

        /// <summary>
        /// Gets the type of the content.
        /// </summary>
        /// <value>The type of the content.</value>
        GarageContentType ContentType { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the long description.
        /// </summary>
        /// <value>The long description.</value>
        string LongDescription { get; }

        /// <summary>
        /// Gets the image URL.
        /// </summary>
        /// <value>The image URL.</value>
        Uri ImageUrl { get; }

        /// <summary>
        /// Gets the preview urls.
        /// </summary>
        /// <value>The preview urls.</value>
        IList<Uri> PreviewUrls { get; }

        /// <summary>
        /// Gets the related updates.
        /// </summary>
        /// <value>The related updates.</value>
        IList<IGarageUpdate> RelatedUpdates { get; }

        /// <summary>
        /// Gets the name of the data type.
        /// </summary>
        /// <value>The name of the data type.</value>
        string DataTypeName { get; }
    }
}

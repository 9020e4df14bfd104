/*
 * Describes add-on content that is both an IUpdate and an IDownloadable. Its int Id is separate
 * from UpdateKey.Id. RelatedUpdates holds the same interface, so an item can reference other items
 * in turn.
 */
using Dorleren.Omt.Service.Download;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dorleren.Omt.Service.Update.Garage
{
    public enum GarageContentType
    {
        Vehicle,
        Voice,
        Collection
    }

    public interface IGarageUpdate : IUpdate, IDownloadable
    {
        int Id { get; }

        GarageContentType ContentType { get; }

        string Description { get; }

        string LongDescription { get; }

        Uri ImageUrl { get; }

        IList<Uri> PreviewUrls { get; }

        IList<IGarageUpdate> RelatedUpdates { get; }

        string DataTypeName { get; }
    }
}

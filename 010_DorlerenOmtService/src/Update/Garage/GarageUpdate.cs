/*
 * Turns one Garage content DTO, a collection, vehicle or voice, into an immutable update that
 * data-contract serialization can write. FromJson filters by the DTO's runtime type name and calls
 * the private constructor. The constructor sets the content type and the type-specific data,
 * copies the common fields and splits the download URL into a host and a relative path.
 * Collections first keep only their member ids; AddRelatedUpdates must run later, once the vehicle
 * and voice updates exist, to turn those ids into RelatedUpdates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Download;
using NLog;
using OmtGarage = Dorleren.Omt.Services.Garage.GarageApi.Dto;

namespace Dorleren.Omt.Service.Update.Garage
{
	/// <summary>
	/// The known types let the serializer handle members declared as interfaces: IUpdateKey,
	/// IDownloadHosts and the IGarageUpdate entries of RelatedUpdates.
	/// </summary>
	[DataContract]
	[KnownType(typeof(GarageUpdate))]
	[KnownType(typeof(UpdateKey))]
	[KnownType(typeof(DownloadHosts))]
	public class GarageUpdate : IGarageUpdate
	{
	    [DataMember(Order = 0, Name = "PreviewUrls")]
	    private readonly List<Uri> m_previewUrls = new List<Uri>();
	    [DataMember(Order = 1, Name = "RelatedUpdates")]
	    private readonly List<IGarageUpdate> m_relatedUpdates = new List<IGarageUpdate>();
	    /// <summary>
	    /// Member ids of a collection, read only by AddRelatedUpdates; the list stays empty for
	    /// vehicles and voices.
	    /// </summary>
	    [DataMember(Order = 2, Name = "RelatedIds")]
	    private readonly List<int> m_relatedIds = new List<int>();

	    public string DownloadKey
	    {
	        get { return UpdateKey.ToString(); }
	    }

	    public IUpdateKey UpdateKey
	    {
	        get { return m_updateKey; }
	    }

	    [DataMember(Order = 3, Name = "UpdateKey")]
	    private readonly IUpdateKey m_updateKey;

	    public IUpdateKey AssociatedUpdateKey
	    {
	        get { return UpdateKey; }
	    }

	    public int Id
	    {
	        get { return m_id; }
	    }

	    [DataMember(Order = 4, Name = "Id")]
	    private readonly int m_id;

	    public GarageContentType ContentType
	    {
	        get { return m_contentType; }
	    }

	    [DataMember(Order = 5, Name = "ContentType")]
	    private readonly GarageContentType m_contentType;

	    public string DisplayName
	    {
	        get { return m_displayName; }
	    }

	    [DataMember(Order = 6, Name = "DisplayName")]
	    private readonly string m_displayName;

	    public string Description
	    {
	        get { return m_description; }
	    }

	    [DataMember(Order = 7, Name = "Description")]
	    private readonly string m_description;

	    public string LongDescription
	    {
	        get { return m_longDescription; }
	    }

	    [DataMember(Order = 8, Name = "LongDescription")]
	    private readonly string m_longDescription;

	    public Uri ManifestUrl
	    {
	        // No manifest URL is kept for Garage content, and this always returns null.
	        get { return null; }
	    }

	    public long? Size
	    {
	        get { return m_size; }
	    }

	    [DataMember(Order = 9, Name = "Size")]
	    private readonly long? m_size;

	    public string Md5
	    {
	        get { return m_md5; }
	    }

	    [DataMember(Order = 10, Name = "Md5")]
	    private readonly string m_md5;

	    public string DeliverableMd5
	    {
	        get { return Md5; }
	    }

	    public Uri ImageUrl
	    {
	        get { return m_imageUrl; }
	    }

	    [DataMember(Order = 11, Name = "ImageUrl")]
	    private readonly Uri m_imageUrl;

	    public IList<Uri> PreviewUrls
	    {
            get { return m_previewUrls.AsReadOnly(); }
	    }

	    public IDownloadHosts DownloadHosts
	    {
	        get { return m_downloadHosts; }
	    }

	    [DataMember(Order = 12, Name = "DownloadHosts")]
	    private readonly IDownloadHosts m_downloadHosts;

        public Uri RelativeUrl
	    {
	        get { return m_relativeUrl; }
	    }

        [DataMember(Order = 13, Name = "RelativeUrl")]
        private readonly Uri m_relativeUrl;

	    public Uri DeliverablePathAndQuery
	    {
	        // Alias of RelativeUrl, so it is null when the download URL was not a well-formed
	        // absolute URI.
	        get { return m_relativeUrl; }
	    }

	    public IList<IGarageUpdate> RelatedUpdates
	    {
            get { return m_relatedUpdates.AsReadOnly(); }
	    }

	    public string DataTypeName
	    {
            get
            {
                // Voice maps to the plural "Voices" while the other two types are singular; any
                // other value gives an empty string.
                switch (ContentType)
            	{
                    case GarageContentType.Collection:
		                return "Collection";
                    case GarageContentType.Vehicle:
		                return "Vehicle";
                    case GarageContentType.Voice:
		                return "Voices";
		            default:
            	        return string.Empty;
            	}
            }
	    }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private GarageUpdate(OmtGarage.Content item)
	    {
	        // Get content type
            var type = item.GetType().Name;
            switch (type)
	        {
                case "Collection":
	                m_contentType = GarageContentType.Collection;
	                var collection = item as OmtGarage.Collection;
                    if (collection != null)
                    {
                        // A null id list counts as no members.
                        var ids = collection.CollectionItemIds ?? new List<int>();
                        m_relatedIds.AddRange(ids);
                    }
	                break;
                case "Vehicle":
	                m_contentType = GarageContentType.Vehicle;
	                break;
                case "Voice":
                    m_contentType = GarageContentType.Voice;
	                var voice = item as OmtGarage.Voice;
	                if (voice != null)
	                {
	                    foreach (var previewUrl in voice.PreviewUrls ?? Enumerable.Empty<string>())
	                    {
	                        // Each preview string must parse as an absolute URI; otherwise the Uri
	                        // constructor throws and no update is built.
	                        m_previewUrls.Add(new Uri(previewUrl));
	                    }
	                }
	                break;
                default:
                    throw new ArgumentException("Unsupported Garage type");
	        }

            // Interpret common fields
	        m_updateKey = new UpdateKey(UpdateType.Garage, item.Id.ToString());
	        m_id = item.Id;
	        m_displayName = item.DisplayName;
	        m_description = item.Description;
	        m_md5 = item.DownloadMd5;
	        m_size = item.FileSize;
	        // The image URL must be a non-null absolute URI; otherwise the constructor throws.
	        m_imageUrl = new Uri(item.ImageUrl);
	        m_longDescription = item.LongDescription;

	        if (Uri.IsWellFormedUriString(item.DownloadUrl, UriKind.Absolute))
	        {
                var downloadUri = new Uri(item.DownloadUrl, UriKind.Absolute);
                m_relativeUrl = new Uri(downloadUri.PathAndQuery, UriKind.Relative);
	            // GetLeftPart keeps the scheme, the host and any port, and PathAndQuery keeps the
	            // path and query. Together the two give back the download URL without its
	            // fragment.
	            var host = downloadUri.GetLeftPart(UriPartial.Authority);
	            m_downloadHosts = new DownloadHosts(new Uri(host));
            }
            else
	        {
	            // A bad download URL does not stop construction: DownloadHosts and RelativeUrl
	            // simply stay null.
	            Logger.Warn("Download Url {0} is not well formed.", item.DownloadUrl);
	        }

        }

	    public static GarageUpdate FromJson(OmtGarage.Content item)
	    {
	        if (item == null)
	        {
	            return null;
	        }

	        var type = item.GetType().Name;
            switch (type)
            {
                case "Collection":
                case "Vehicle":
                case "Voice":
                    return new GarageUpdate(item);
            }

	        return null;
	    }

        /// <summary>
        /// Resolves a collection's stored member ids into update objects. For each id, in stored
        /// order, the first vehicle and then the first voice with that Id are appended when found.
        /// An id present in both lists therefore adds two entries, and an id found in neither is
        /// skipped. Each call appends again, so a second call on the same item repeats its entries.
        /// The vehicles and voices lists must not be null, and for vehicles and voices this does
        /// nothing because they have no ids.
        /// </summary>
        public static void AddRelatedUpdates(GarageUpdate item, List<IGarageUpdate> vehicles,
            List<IGarageUpdate> voices)
	    {
	        foreach (var relatedId in item.m_relatedIds)
	        {
	            // Find the corresponding entry in vehicles
	            var relatedUpdate = vehicles.FirstOrDefault(x => x.Id == relatedId);
	            if (relatedUpdate != null)
	            {
	                item.m_relatedUpdates.Add(relatedUpdate);
	            }

	            relatedUpdate = voices.FirstOrDefault(x => x.Id == relatedId);
	            if (relatedUpdate != null)
	            {
	                item.m_relatedUpdates.Add(relatedUpdate);
	            }
	        }
	    }
	}
}

/*
 * Wraps an IMapContent and replaces one of three things: its additional contents, its sub-region
 * children, or its IsRecommended flag. Three static factories each pass the wrapped content's
 * current values for the other two. The sub-region and additional content lists are copied once at
 * construction, and every other member forwards to the wrapped content. SubRegionDescendants walks
 * the replaced children recursively, so the tree seen through this wrapper reflects the new
 * sub-regions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    public class MapContentTransform : IMapContent
    {
        private readonly IMapContent m_content;
        private readonly List<IAdditionalContent> m_additionalContents;
        private readonly List<IMapContent> m_subRegions;
        private readonly bool m_isRecommended;

        public IUpdateKey           UpdateKey            => m_content.UpdateKey;
        public string               PartNumber           => m_content.PartNumber;
        public string               PartNumberToReplace  => m_content.PartNumberToReplace;
        public string               ParentRegionPartNumber => m_content.ParentRegionPartNumber;
        public string               DisplayName          => m_content.DisplayName;
        public string               ContentType          => m_content.ContentType;
        public bool                 IsPackage            => m_content.IsPackage;
        public bool                 IsRecommended        => m_isRecommended;
        public bool                 IsReinstallOnly         => m_content.IsReinstallOnly;
        public bool                 IsSubRegion          => m_content.IsSubRegion;
        public string               Locale               => m_content.Locale;
        public Uri                  PreviewImage         => m_content.PreviewImage;
        public long                 ImageSize            => m_content.ImageSize;
        public IDownloadable        Downloadable         => m_content.Downloadable;
        public IDownloadHosts       DownloadHosts        => m_content.DownloadHosts;
        public IReadOnlyList<IMapContent> SubRegionChildren => m_subRegions.AsReadOnly();
        /// <summary>
        /// Pre-order walk built anew on each read: each child comes before its own descendants. For
        /// example, children B (with child B1) and C give B, B1, C.
        /// </summary>
        public IReadOnlyList<IMapContent> SubRegionDescendants {
            get {
                var l = new List<IMapContent>();
                foreach ( var subregion in m_subRegions ) {
                    l.Add( subregion );
                    l.AddRange( subregion.SubRegionDescendants );
                }
                return l.AsReadOnly();
            }
        }
        /// <summary>
        /// Makes a fresh copy of the stored list on every read before wrapping it, whereas
        /// SubRegionChildren wraps the stored list directly.
        /// </summary>
        public IReadOnlyList<IAdditionalContent> AdditionalContent => m_additionalContents.ToList().AsReadOnly();

        /// <summary>
        /// Both arguments are required. An empty additionals sequence is accepted and leaves the
        /// wrapper with no additional contents.
        /// </summary>
        public static MapContentTransform TransformAdditionalContent( IMapContent content, IEnumerable<IAdditionalContent> additionals )
        {
            if (content == null) throw new ArgumentNullException("content");
            if (additionals == null) throw new ArgumentNullException("additionals");
            return new MapContentTransform( content, additionals, content.SubRegionChildren, content.IsRecommended  );
        }

        public static MapContentTransform TransformSubRegions( IMapContent content, IEnumerable<IMapContent> subregions )
        {
            if( content == null ) throw new ArgumentNullException( "content" );
            if( subregions == null ) throw new ArgumentNullException( "subregions" );
            // The content's current additional contents and flag are read at this moment and
            // carried over unchanged.
            return new MapContentTransform( content, content.AdditionalContent, subregions, content.IsRecommended );
        }
        
        public static MapContentTransform TransformIsRecommended( IMapContent content, bool isRecommended )
        {
            if ( content == null ) throw new ArgumentNullException( "content" );
            // Keeps the content's existing additional contents and children, replacing only the
            // recommendation flag.
            return new MapContentTransform( content, content.AdditionalContent, content.SubRegionChildren, isRecommended );
        }
        
        private MapContentTransform( IMapContent content, IEnumerable<IAdditionalContent> additionals, IEnumerable<IMapContent> subregions, bool isRecommended )
        {
            m_content = content;
            // ToList snapshots both sequences, so when they come from another transform or a lazy
            // query, later changes there do not reach this instance.
            m_additionalContents = additionals.ToList();
            m_subRegions = subregions.ToList();
            m_isRecommended = isRecommended;
        }
    }
}

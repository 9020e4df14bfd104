using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    /// <summary>
    /// A modification of an <see cref="IMapContent"/>.
    /// </summary>
    public class MapContentTransform : IMapContent
    {
        /// <summary>
        /// Supplies every member except the additional content, the subregions and the recommended
        /// flag.
        /// </summary>
        private readonly IMapContent m_content;
        private readonly List<IAdditionalContent> m_additionalContents;
        private readonly List<IMapContent> m_subRegions;
        private readonly bool m_isRecommended;

        /// <summary>
        /// See <see cref="IMapContent.UpdateKey"/>
        /// </summary>
        public IUpdateKey UpdateKey { get { return m_content.UpdateKey; } }

        /// <summary>
        /// See <see cref="IMapContent.PartNumber"/>
        /// </summary>
        public string PartNumber { get { return m_content.PartNumber; } }

        /// <summary>
        /// See <see cref="PartNumberToReplace"/>
        /// </summary>
        public string PartNumberToReplace { get { return m_content.PartNumberToReplace; } }

        /// <summary>
        /// See <see cref="ParentRegionPartNumber"/>
        /// </summary>
        public string ParentRegionPartNumber { get { return m_content.ParentRegionPartNumber; } }

        /// <summary>
        /// See <see cref="IMapContent.DisplayName"/>
        /// </summary>
        public string DisplayName { get { return m_content.DisplayName; } }

        /// <summary>
        /// See <see cref="IMapContent.ContentType"/>
        /// </summary>
        public string ContentType { get { return m_content.ContentType; } }

        /// <summary>
        /// See <see cref="IMapContent.IsPackage"/>
        /// </summary>
        public bool IsPackage { get { return m_content.IsPackage; } }

        /// <summary>
        /// See <see cref="IMapContent.IsRecommended"/>
        /// </summary>
        public bool IsRecommended { get { return m_isRecommended; } }

        /// <summary>
        /// See <see cref="IMapContent.IsReinstallOnly"/>
        /// </summary>
        public bool IsReinstallOnly { get { return m_content.IsReinstallOnly; } }

        /// <summary>
        /// See <see cref="IMapContent.IsSubRegion"/>
        /// </summary>
        public bool IsSubRegion { get { return m_content.IsSubRegion; } }

        /// <summary>
        /// See <see cref="IMapContent.Locale"/>
        /// </summary>
        public string Locale { get { return m_content.Locale; } }

        /// <summary>
        /// See <see cref="IMapContent.PreviewImage"/>
        /// </summary>
        public Uri PreviewImage { get { return m_content.PreviewImage; } }

        /// <summary>
        /// See <see cref="IMapContent.ImageSize"/>
        /// </summary>
        public long ImageSize { get { return m_content.ImageSize; } }

        /// <summary>
        /// See <see cref="IMapContent.Downloadable"/>
        /// </summary>
        public IDownloadable Downloadable { get { return m_content.Downloadable; } }

        /// <summary>
        /// See <see cref="IDownloadable.DownloadHosts"/>
        /// </summary>
        public IDownloadHosts DownloadHosts { get { return m_content.DownloadHosts; } }

        /// <summary>
        /// See <see cref="IMapContent.SubRegionChildren"/>
        /// </summary>
        public IReadOnlyList<IMapContent> SubRegionChildren { get { return m_subRegions.AsReadOnly(); } }

        /// <summary>
        /// See <see cref="IMapContent.SubRegionDescendants"/>
        /// </summary>
        public IReadOnlyList<IMapContent> SubRegionDescendants
        {
            // Recurses through each child's own SubRegionDescendants, so a subregion tree that
            // points back to an ancestor would never finish.
            get
            {
                var result = new List<IMapContent>();
                foreach (var mc in m_subRegions)
                {
                    result.Add(mc);
                    result.AddRange(mc.SubRegionDescendants);
                }

                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// See <see cref="IMapContent.AdditionalContent"/>
        /// </summary>
        public IReadOnlyList<IAdditionalContent> AdditionalContent
        {
            // Copies the list on every read, so callers can never change the stored list.
            get { return m_additionalContents.ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Create a new <see cref="IMapContent"/> with an <see cref="IAdditionalContent"/> list. 
        /// </summary>
        /// <param name="content">Original map object</param>
        /// <param name="additionals">The new list of additional content</param>
        /// <returns>A new map content with new additional content list</returns>
        public static MapContentTransform TransformAdditionalContent(
            IMapContent content, IEnumerable<IAdditionalContent> additionals)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (additionals == null)
            {
                throw new ArgumentNullException("additionals");
            }
            // The other two overridden values are carried over from the source, so transforms can
            // be chained and each one changes only one aspect.
            return new MapContentTransform(content, additionals: additionals, subregions: content.SubRegionChildren,
                isRecommended: content.IsRecommended);
        }

        /// <summary>
        /// Create a new <see cref="IMapContent"/> with a new collection of subregions
        /// </summary>
        /// <param name="content">Original content</param>
        /// <param name="subregions">New subregion listing</param>
        /// <returns>A new map content with a new subregion listing</returns>
        public static MapContentTransform TransformSubRegions(IMapContent content, IEnumerable<IMapContent> subregions)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            if (subregions == null)
            {
                throw new ArgumentNullException("subregions");
            }
            return new MapContentTransform(content, additionals: content.AdditionalContent, subregions: subregions,
                isRecommended: content.IsRecommended);
        }

        /// <summary>
        /// Create a new <see cref="IMapContent"/> with a new value for <see cref="IsRecommended"/>
        /// </summary>
        /// <param name="content">Original content</param>
        /// <param name="isRecommended">New recommended status</param>
        /// <returns>A new map content with a value for is recommended</returns>
        public static MapContentTransform TransformIsRecommended(IMapContent content, bool isRecommended)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            return new MapContentTransform(content, additionals: content.AdditionalContent,
                subregions: content.SubRegionChildren, isRecommended: isRecommended);
        }

        private MapContentTransform(IMapContent content, IEnumerable<IAdditionalContent> additionals,
            IEnumerable<IMapContent> subregions, bool isRecommended)
        {
            m_content = content;
            // Lists are copied once here; the private constructor relies on the factories to
            // reject nulls.
            m_additionalContents = additionals.ToList();
            m_subRegions = subregions.ToList();
            m_isRecommended = isRecommended;
        }
    }
}

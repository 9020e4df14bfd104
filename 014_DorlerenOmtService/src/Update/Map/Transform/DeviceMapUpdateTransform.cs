/*
 * Wraps an IDeviceMapUpdate and replaces exactly one of four things: its content list, files to
 * remove, part numbers to remove, or reinstall flag. Which one is replaced depends on the static
 * factory called. The private constructor fills every slot the caller left null from the wrapped
 * update and snapshots the three lists with ToList, so those lists stay fixed even if the
 * original's lists change. All other members forward on each read to the original. Because the
 * wrapper is itself an IDeviceMapUpdate, transforms can be chained to replace several parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    public class DeviceMapUpdateTransform : IDeviceMapUpdate
    {
        private readonly IDeviceMapUpdate m_originalUpdate;
        private readonly List<IMapContent> m_content;
        private readonly List<string> m_filesToRemove;
        private readonly List<string> m_partNumbersToRemove;
        private readonly bool m_isReinstall;

        public IUpdateKey     UpdateKey                    => m_originalUpdate.UpdateKey;
        public bool           IsReinstall                  => m_isReinstall;
        public string         PartNumber                   => m_originalUpdate.PartNumber;
        public string         ProductKey                   => m_originalUpdate.ProductKey;
        public MapUpdateType  UpdateType                   => m_originalUpdate.UpdateType;
        public int            MajorVersion                 => m_originalUpdate.MajorVersion;
        public int            MinorVersion                 => m_originalUpdate.MinorVersion;
        public string         ProductGroup                 => m_originalUpdate.ProductGroup;
        public string         DisplayName                  => m_originalUpdate.DisplayName;
        public DateTime?      ExpirationDate               => m_originalUpdate.ExpirationDate;
        public IReadOnlyList<Uri> EulaUrls => m_originalUpdate.EulaUrls;
        public bool           CanAutoStartDownload         => m_originalUpdate.CanAutoStartDownload;
        public string         ReleaseNotes                 => m_originalUpdate.ReleaseNotes;
        public IReadOnlyList<IMapContent> Content              => m_content.AsReadOnly();
        /// <summary>
        /// Flattens the content tree on every read: each top-level content is followed by whatever
        /// its SubRegionDescendants returns. For example, A with descendants A1 and A2, then B,
        /// gives A, A1, A2, B.
        /// </summary>
        public IReadOnlyList<IMapContent> AllContent {
            get {
                var l = new List<IMapContent>();
                foreach( var content in m_content ) {
                    l.Add( content );
                    l.AddRange( content.SubRegionDescendants );
                }
                return l.AsReadOnly();
            }
        }
        /// <summary>
        /// AsReadOnly wraps the snapshot lists, so callers cannot alter what this instance holds.
        /// </summary>
        public IReadOnlyList<string>      FilesToRemove                => m_filesToRemove.AsReadOnly();
        public IReadOnlyList<string>      PartNumbersToRemove          => m_partNumbersToRemove.AsReadOnly();
        public long           EstimatedSizeOfExistingContent => m_originalUpdate.EstimatedSizeOfExistingContent;
        public string         DisplayLocale                => m_originalUpdate.DisplayLocale;
        
        /// <summary>
        /// The given content replaces only the top-level list; AllContent then derives from the new
        /// list, since it walks m_content.
        /// </summary>
        public static DeviceMapUpdateTransform TransformMapContent( IDeviceMapUpdate update, IEnumerable<IMapContent> content ) {
            return new DeviceMapUpdateTransform( update, content, null, null, null );
        }
        public static DeviceMapUpdateTransform TransformFilesToRemove( IDeviceMapUpdate update, IEnumerable<string> filesToRemove ) {
            return new DeviceMapUpdateTransform( update, null, filesToRemove, null, null );
        }
        public static DeviceMapUpdateTransform TransformPartNumbersToRemove( IDeviceMapUpdate update, IEnumerable<string> partNumbersToRemove ) {
            return new DeviceMapUpdateTransform( update, null, null, partNumbersToRemove, null );
        }
        /// <summary>
        /// The bool is converted to bool?, so the override always wins over update.IsReinstall in
        /// the constructor.
        /// </summary>
        public static DeviceMapUpdateTransform TransformIsReinstall( IDeviceMapUpdate update, bool isReinstall ) {
            return new DeviceMapUpdateTransform( update, null, null, null, isReinstall );
        }

        private DeviceMapUpdateTransform( IDeviceMapUpdate update, IEnumerable<IMapContent> content, IEnumerable<string> filesToRemove, IEnumerable<string> partNumbersToRemove, bool? isReinstall )
        {
            // Checked before the fallbacks below, because each of them reads from update.
            if ( update == null ) throw new ArgumentNullException( "update" );
            m_originalUpdate = update;
            content = content ?? update.Content;
            filesToRemove = filesToRemove ?? update.FilesToRemove;
            partNumbersToRemove = partNumbersToRemove ?? update.PartNumbersToRemove;
            // ToList copies each sequence at construction. A lazy query passed in runs once here,
            // and later changes to its source don't reach this object.
            m_content = content.ToList();
            m_filesToRemove = filesToRemove.ToList();
            m_partNumbersToRemove = partNumbersToRemove.ToList();
            m_isReinstall = isReinstall ?? update.IsReinstall; 
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    /// <summary>
    /// A transformed map update. Can transform the content attached to a map update via:
    /// <see cref="TransformMapContent"/>
    /// <see cref="TransformFilesToRemove"/>
    /// <see cref="TransformPartNumbersToRemove"/>
    /// or the reinstall'ed status via <see cref="TransformIsReinstall"/>
    /// </summary>
    public class DeviceMapUpdateTransform : IDeviceMapUpdate
    {
        /// <summary>
        /// Supplies every member not overridden below; the lists are snapshots taken at
        /// construction.
        /// </summary>
        private readonly IDeviceMapUpdate m_originalUpdate;
        private readonly List<IMapContent> m_content;
        private readonly List<string> m_filesToRemove;
        private readonly List<string> m_partNumbersToRemove;
        private readonly bool m_isReinstall;

        /// <summary>
        /// See <see cref="IMapUpdate.UpdateKey"/>
        /// </summary>
        public IUpdateKey UpdateKey { get { return m_originalUpdate.UpdateKey; } }

        /// <summary>
        /// See <see cref="IMapUpdate.IsReinstall"/>
        /// </summary>
        public bool IsReinstall { get { return m_isReinstall; } }

        /// <summary>
        /// See <see cref="IMapUpdate.PartNumber"/>
        /// </summary>
        public string PartNumber { get { return m_originalUpdate.PartNumber; } }

        /// <summary>
        /// See <see cref="IMapUpdate.ProductKey"/>
        /// </summary>
        public string ProductKey { get { return m_originalUpdate.ProductKey; } }

        /// <summary>
        /// See <see cref="IMapUpdate.UpdateType"/>
        /// </summary>
        public MapUpdateType UpdateType { get { return m_originalUpdate.UpdateType; } }

        /// <summary>
        /// See <see cref="IMapUpdate.MajorVersion"/>
        /// </summary>
        public int MajorVersion { get { return m_originalUpdate.MajorVersion; } }

        /// <summary>
        /// See <see cref="IMapUpdate.MinorVersion"/>
        /// </summary>
        public int MinorVersion { get { return m_originalUpdate.MinorVersion; } }

        /// <summary>
        /// See <see cref="IMapUpdate.ProductGroup"/>
        /// </summary>
        public string ProductGroup { get { return m_originalUpdate.ProductGroup; } }

        /// <summary>
        /// See <see cref="IMapUpdate.DisplayName"/>
        /// </summary>
        public string DisplayName { get { return m_originalUpdate.DisplayName; } }

        /// <summary>
        /// See <see cref="IMapUpdate.ExpirationDate"/>
        /// </summary>
        public DateTime? ExpirationDate { get { return m_originalUpdate.ExpirationDate; } }

        /// <summary>
        /// See <see cref="IMapUpdate.EulaUrls"/>
        /// </summary>
        public IReadOnlyList<Uri> EulaUrls { get { return m_originalUpdate.EulaUrls; } }

        /// <summary>
        /// See <see cref="IMapUpdate.CanAutoStartDownload"/>
        /// </summary>
        public bool CanAutoStartDownload { get { return m_originalUpdate.CanAutoStartDownload; } }

        /// <summary>
        /// See <see cref="IMapUpdate.ReleaseNotes"/>
        /// </summary>
        public string ReleaseNotes { get { return m_originalUpdate.ReleaseNotes; } }

        /// <summary>
        /// See <see cref="IDeviceMapUpdate.Content"/>
        /// </summary>
        public IReadOnlyList<IMapContent> Content { get { return m_content.AsReadOnly(); } }

        /// <summary>
        /// a new map transform collection containing all map content from this instance  including children maps
        /// </summary>
        public IReadOnlyList<IMapContent> AllContent
        {
            // Builds a new list on each read, depth-first: each top-level item comes before its
            // descendants. For A with child B that has child C, the result is A, B, C.
            get
            {
                var result = new List<IMapContent>();
                foreach (var mc in m_content)
                {
                    result.Add(mc);
                    result.AddRange(mc.SubRegionDescendants);
                }

                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns a read-only collection of filenames to remove.
        /// <remarks>Overrides <see cref="IDeviceMapUpdate.FilesToRemove"/></remarks>
        /// </summary>
        public IReadOnlyList<string> FilesToRemove { get { return m_filesToRemove.AsReadOnly(); } }

        /// <summary>
        /// Returns a read-only collection of part numbers to remove
        /// <remarks>Overrides <see cref="IDeviceMapUpdate.PartNumbersToRemove"/></remarks>
        /// </summary>
        public IReadOnlyList<string> PartNumbersToRemove { get { return m_partNumbersToRemove.AsReadOnly(); } }

        /// <summary>
        /// See <see cref="IDeviceMapUpdate.EstimatedSizeOfExistingContent"/>
        /// </summary>
        public long EstimatedSizeOfExistingContent { get { return m_originalUpdate.EstimatedSizeOfExistingContent; } }

        /// <summary>
        /// See <see cref="IDeviceMapUpdate.DisplayLocale"/>
        /// </summary>
        public string DisplayLocale { get { return m_originalUpdate.DisplayLocale; } }

        /// <summary>
        /// Create a new map update transform by replacing the existing downloadable content with new content.
        /// The remaining data members are copied to the new instance.
        /// 
        /// This is used for applying rules that modify the content given to a map update.
        /// </summary>
        /// <param name="update">original update</param>
        /// <param name="content">new content list</param>
        /// <returns>a new map update with the new content</returns>
        public static DeviceMapUpdateTransform TransformMapContent(
            IDeviceMapUpdate update, IEnumerable<IMapContent> content)
        {
            return new DeviceMapUpdateTransform(update, content: content);
        }

        /// <summary>
        /// Create a new map update transform by replacing the files to remove
        /// </summary>
        /// <param name="update">original map update (unmodified)</param>
        /// <param name="filesToRemove">new list of files to remove</param>
        /// <returns>A new map update with new file removal rules</returns>
        public static DeviceMapUpdateTransform TransformFilesToRemove(
            IDeviceMapUpdate update, IEnumerable<string> filesToRemove)
        {
            return new DeviceMapUpdateTransform(update, filesToRemove: filesToRemove);
        }

        /// <summary>
        /// Create a new map update transform by replacing the part numbers to remove
        /// </summary>
        /// <param name="update">original map update (unmodified)</param>
        /// <param name="partNumbersToRemove">new list of part numbers to remove</param>
        /// <returns>A new map update with new part number removal rules</returns>
        public static DeviceMapUpdateTransform TransformPartNumbersToRemove(
            IDeviceMapUpdate update, IEnumerable<string> partNumbersToRemove)
        {
            return new DeviceMapUpdateTransform(update, partNumbersToRemove: partNumbersToRemove);
        }

        /// <summary>
        /// Create a new map update transform by inverting or changing if it's a reinstall action
        /// </summary>
        /// <param name="update">original map update (unmodified)</param>
        /// <param name="isReinstall">new reinstall status for map update</param>
        /// <returns>new map update</returns>
        public static DeviceMapUpdateTransform TransformIsReinstall(IDeviceMapUpdate update, bool isReinstall)
        {
            return new DeviceMapUpdateTransform(update, isReinstall: isReinstall);
        }

        private DeviceMapUpdateTransform(IDeviceMapUpdate update, IEnumerable<IMapContent> content = null,
            IEnumerable<string> filesToRemove = null, IEnumerable<string> partNumbersToRemove = null,
            bool? isReinstall = null)
        {
            // Checked before any of the fallbacks below read from update.
            if (update == null)
            {
                throw new ArgumentNullException("update");
            }
            m_originalUpdate = update;
            // A null argument means "keep the original"; each factory replaces only one list, and
            // the others come from the update.
            content = content ?? update.Content;
            filesToRemove = filesToRemove ?? update.FilesToRemove;
            partNumbersToRemove = partNumbersToRemove ?? update.PartNumbersToRemove;
            // ToList takes a copy, so a caller's later changes to its sequence do not reach this
            // instance; a lazy sequence is evaluated once, here.
            m_content = content.ToList();
            m_filesToRemove = filesToRemove.ToList();
            m_partNumbersToRemove = partNumbersToRemove.ToList();
            m_isReinstall = isReinstall ?? update.IsReinstall;
        }
    }
}

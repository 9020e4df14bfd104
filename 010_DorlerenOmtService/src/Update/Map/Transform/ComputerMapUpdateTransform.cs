using System;
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    /// <summary>
    /// Represents a map update on a computer, that is a transform of an existing computer toad.
    /// </summary>
    public class ComputerMapUpdateTransform : IComputerMapUpdate, IMapUpdate
    {
        /// <summary>
        /// Wraps the original update instead of copying it, so every member except IsReinstall
        /// follows the wrapped instance.
        /// </summary>
        private readonly IComputerMapUpdate m_computerMapUpdate;
        private readonly bool m_isReinstall;

        /// <summary>
        /// See <see cref="IComputerMapUpdate.CanAutoStartDownload"/>
        /// </summary>
        public bool CanAutoStartDownload { get { return m_computerMapUpdate.CanAutoStartDownload; } }

        /// <summary>
        /// See <see cref="IComputerMapUpdate.ReleaseNotes"/>
        /// </summary>
        public string ReleaseNotes { get { return m_computerMapUpdate.ReleaseNotes; } }

        /// <summary>
        /// See <see cref="IComputerMapUpdate.Manifest"/>
        /// </summary>
        public Uri Manifest { get { return m_computerMapUpdate.Manifest; } }

        /// <summary>
        /// See <see cref="IComputerMapUpdate.BundleName"/>
        /// </summary>
        public string BundleName { get { return m_computerMapUpdate.BundleName; } }

        /// <summary>
        /// See <see cref="IComputerMapUpdate.DownloadHosts"/>
        /// </summary>
        public Download.IDownloadHosts DownloadHosts { get { return m_computerMapUpdate.DownloadHosts; } }

        /// <summary>
        /// See <see cref="IMapUpdate.UpdateKey"/>
        /// </summary>
        public IUpdateKey UpdateKey { get { return m_computerMapUpdate.UpdateKey; } }

        /// <summary>
        /// See <see cref="IMapUpdate.IsReinstall"/>
        /// </summary>
        public bool IsReinstall { get { return m_isReinstall; } }

        /// <summary>
        /// See <see cref="IMapUpdate.PartNumber"/>
        /// </summary>
        public string PartNumber { get { return m_computerMapUpdate.PartNumber; } }

        /// <summary>
        /// See <see cref="IMapUpdate.ProductKey"/>
        /// </summary>
        public string ProductKey { get { return m_computerMapUpdate.ProductKey; } }

        /// <summary>
        /// See <see cref="IMapUpdate.UpdateType"/>
        /// </summary>
        public MapUpdateType UpdateType { get { return m_computerMapUpdate.UpdateType; } }

        /// <summary>
        /// See <see cref="IMapUpdate.MajorVersion"/>
        /// </summary>
        public int MajorVersion { get { return m_computerMapUpdate.MajorVersion; } }

        /// <summary>
        /// See <see cref="IMapUpdate.MinorVersion"/>
        /// </summary>
        public int MinorVersion { get { return m_computerMapUpdate.MinorVersion; } }

        /// <summary>
        /// See <see cref="IMapUpdate.ProductGroup"/>
        /// </summary>
        public string ProductGroup { get { return m_computerMapUpdate.ProductGroup; } }

        /// <summary>
        /// See <see cref="IMapUpdate.DisplayLocale"/>
        /// </summary>
        public string DisplayLocale { get { return m_computerMapUpdate.DisplayLocale; } }

        /// <summary>
        /// See <see cref="IMapUpdate.DisplayName"/>
        /// </summary>
        public string DisplayName { get { return m_computerMapUpdate.DisplayName; } }

        /// <summary>
        /// See <see cref="IMapUpdate.EulaUrls"/>
        /// </summary>
        public IReadOnlyList<Uri> EulaUrls { get { return m_computerMapUpdate.EulaUrls; } }

        /// <summary>
        /// See <see cref="IMapUpdate.ExpirationDate"/>
        /// </summary>
        public DateTime? ExpirationDate { get { return m_computerMapUpdate.ExpirationDate; } }

        /// <summary>
        /// Create a new <see cref="ComputerMapUpdateTransform"/> flipping the <see cref="IMapUpdate.IsReinstall"/>
        /// if the original is true or the original is false.
        /// </summary>
        /// <param name="update">original map update</param>
        /// <param name="isReinstall">new value for <see cref="IMapUpdate.IsReinstall"/></param>
        public static ComputerMapUpdateTransform TransformIsReinstall(IComputerMapUpdate update, bool isReinstall)
        {
            // The flag is always replaced here; a null update fails only when the constructor
            // reads update.IsReinstall.
            return new ComputerMapUpdateTransform(update, isReinstall: isReinstall);
        }

        /// <summary>
        /// A nullable flag lets callers keep the original value by passing null; the public factory
        /// always passes a value.
        /// </summary>
        private ComputerMapUpdateTransform(IComputerMapUpdate update, bool? isReinstall)
        {
            m_computerMapUpdate = update;
            // Reads the wrapped update, so a null update throws NullReferenceException here and
            // not ArgumentNullException.
            m_isReinstall = isReinstall ?? update.IsReinstall;
        }
    }
}

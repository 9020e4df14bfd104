/*
 * Decorates an IComputerMapUpdate with a replaced IsReinstall flag. Every other member forwards to
 * the wrapped update on each read, so values always come from that object. TransformIsReinstall is
 * the only way to create one.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    public class ComputerMapUpdateTransform : IComputerMapUpdate
    {
        private readonly IComputerMapUpdate m_computerMapUpdate;
        private readonly bool               m_isReinstall;

        public bool             CanAutoStartDownload  => m_computerMapUpdate.CanAutoStartDownload;
        public string           ReleaseNotes          => m_computerMapUpdate.ReleaseNotes;
        public Uri              Manifest              => m_computerMapUpdate.Manifest;
        public string           BundleName            => m_computerMapUpdate.BundleName;
        public IDownloadHosts   DownloadHosts         => m_computerMapUpdate.DownloadHosts;
        public IUpdateKey       UpdateKey             => m_computerMapUpdate.UpdateKey;
        /// <summary>
        /// The only member not forwarded; it returns the value fixed at construction.
        /// </summary>
        public bool             IsReinstall           => m_isReinstall;
        public string           PartNumber            => m_computerMapUpdate.PartNumber;
        public string           ProductKey            => m_computerMapUpdate.ProductKey;
        public MapUpdateType    UpdateType            => m_computerMapUpdate.UpdateType;
        public int              MajorVersion          => m_computerMapUpdate.MajorVersion;
        public int              MinorVersion          => m_computerMapUpdate.MinorVersion;
        public string           ProductGroup          => m_computerMapUpdate.ProductGroup;
        public string           DisplayLocale         => m_computerMapUpdate.DisplayLocale;
        public string           DisplayName           => m_computerMapUpdate.DisplayName;
        public IReadOnlyList<Uri> EulaUrls => m_computerMapUpdate.EulaUrls;
        public DateTime?        ExpirationDate        => m_computerMapUpdate.ExpirationDate;


        /// <summary>
        /// The constructor takes bool? and falls back to the wrapped update's own flag on null.
        /// This factory always supplies a value, so the result's IsReinstall is exactly the
        /// argument passed.
        /// </summary>
        public static ComputerMapUpdateTransform TransformIsReinstall( IComputerMapUpdate update, bool isReinstall )
        {
            return new ComputerMapUpdateTransform( update, isReinstall );
        }
        
        private ComputerMapUpdateTransform( IComputerMapUpdate update, bool? isReinstall)
        {
            m_computerMapUpdate   = update;
            // With a non-null override, the null-coalescing operator never reads
            // update.IsReinstall.
            m_isReinstall = isReinstall ?? update.IsReinstall;
        }
    }
}

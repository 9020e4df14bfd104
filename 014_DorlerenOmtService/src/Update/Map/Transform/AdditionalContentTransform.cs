/*
 * Wraps an IAdditionalContent so that BuildFileName returns a fixed file name chosen by the
 * caller. Every other member reads straight through to the wrapped content each time it is
 * accessed. Instances come only from TransformAdditionsFileName, which checks both inputs before
 * constructing.
 */
using System;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map.Transform
{
    public class AdditionalContentTransform : IAdditionalContent
    {
        private readonly IAdditionalContent m_content;
        private readonly string             m_fileName;
        
        public string    Locale              => m_content.Locale;
        public string    PartNumber          => m_content.PartNumber;
        public bool      IsReinstallOnly        => m_content.IsReinstallOnly;
        public string    ContentType         => m_content.ContentType;
        public string    DownloadKey         => m_content.DownloadKey;
        public IUpdateKey AssociatedUpdateKey  => m_content.AssociatedUpdateKey;
        public IDownloadHosts DownloadHosts     => m_content.DownloadHosts;
        /// <summary>
        /// RelativeUrl and DeliverablePathAndQuery both read the wrapped DeliverablePathAndQuery,
        /// just as Md5 and DeliverableMd5 both read the wrapped DeliverableMd5.
        /// </summary>
        public Uri RelativeUrl             => m_content.DeliverablePathAndQuery;
        public Uri DeliverablePathAndQuery => m_content.DeliverablePathAndQuery;
        public Uri ManifestUrl             => m_content.ManifestUrl;
        public long? Size                  => m_content.Size;
        public string Md5                  => m_content.DeliverableMd5;
        public string DeliverableMd5       => m_content.DeliverableMd5;
        
        public static AdditionalContentTransform TransformAdditionsFileName( IAdditionalContent content, string fileName )
        {
            if( content == null ) throw new ArgumentNullException( "content" );
            // A null, empty or whitespace-only name is rejected here, so the name stored for
            // BuildFileName is never blank.
            if( String.IsNullOrWhiteSpace( fileName ) ) throw new ArgumentException( "fileName cannot be blank." );
            
            return new AdditionalContentTransform( content, fileName );
        }
        
        private AdditionalContentTransform( IAdditionalContent content, string fileName )
        {
            m_content  = content;
            m_fileName = fileName;
        }
        /// <summary>
        /// Ignores both arguments: neither the device nor forceUseUrlFilename has any effect on the
        /// returned name.
        /// </summary>
        public string BuildFileName( DeviceXmlUtil.XmlDevice xmlDevice, bool forceUseUrlFilename = false )
        {
            return m_fileName;
        }
    }
}

/*
 * Represents a preloaded map update as a data contract. It is built either from a server
 * MapUpdateInfo plus an optional map care subscription, or by copying another IPreloadedMapUpdate.
 * Every value lives in a readonly field marked for serialization with a fixed order and name, and
 * the properties only read those fields. AsReinstall uses the private copy constructor to produce
 * an otherwise identical instance flagged as a reinstall. ExtensionData keeps serialized members
 * this contract does not know.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Unit;
using Networking.Omt.Dto.MapUpdateService;
using NLog;

using DtoMapUpdateType = Networking.Omt.Dto.MapUpdateService.MapUpdateType;

namespace Dorleren.Omt.Service.Update.Map
{
    [DataContract]
    [KnownType( typeof( UpdateKey ) )]
    public class PreloadedMapUpdate : IExtensibleDataObject, IPreloadedMapUpdate
    {
        [DataMember( Order=0, Name="UpdateKey" )]
        private readonly IUpdateKey m_updateKey;

        [DataMember( Order=1, Name="IsReinstall" )]
        private readonly bool m_isReinstall;

        [DataMember( Order=2, Name="PartNumber" )]
        private readonly string m_partNumber;

        [DataMember( Order=3, Name="ProductKey" )]
        private readonly string m_productKey;

        [DataMember( Order=4, Name="UpdateType" )]
        private readonly Update.Map.MapUpdateType m_updateType;

        [DataMember( Order=5, Name="MajorVersion" )]
        private readonly int m_majorVersion;

        [DataMember( Order=6, Name="MinorVersion" )]
        private readonly int m_minorVersion;

        [DataMember( Order=7, Name="ProductGroup" )]
        private readonly string m_productGroup;

        [DataMember( Order=8, Name="DisplayName" )]
        private readonly string m_displayName;

        [DataMember( Order=9, Name="FileToRemove" )]
        private readonly List<FileToRemove> m_filesToRemove = new List<FileToRemove>();

        /// <summary>
        /// DataContractSerializer does not run field initializers when it deserializes, so after a
        /// read this list comes only from the serialized data.
        /// </summary>
        [DataMember( Order=10, Name="EulaUrls" )]
        private readonly List<Uri> m_eulaUrls = new List<Uri>();

        [DataMember( Order=11, Name="CanAutoStartDownload" )]
        private readonly bool m_canAutoStartDownload;

        [DataMember( Order=12, Name="ReleaseNotes" )]
        private readonly string m_releaseNotes;

        [DataMember( Order=13, Name="ExpirationDate" )]
        private readonly DateTime? m_expirationDate;      

        /// <summary>Constructs a preloaded map update as would be rendered to the UI</summary>
        /// <param name="update">Map update info as returned from the server</param>
        /// <param name="subscription">Optional map care subscription the createing probably knows about</param>
        public PreloadedMapUpdate( MapUpdateInfo update, MapCareSubscription subscription = null )
        {
            if ( update == null ) throw new ArgumentNullException( "update" );

            // The key is built from product group and version alone. Two updates with the same
            // group, major and minor version get equal key values whatever their part numbers.
            m_updateKey            = new UpdateKey( Update.UpdateType.Map, update.ProductGroup, update.MajorVersion, update.MinorVersion );
            m_canAutoStartDownload = update.CanAutoStartDownload;
            m_displayName          = update.DisplayName;

            // Only absolute, well-formed URLs are kept. A null, relative or malformed EulaUrl
            // leaves EulaUrls empty and logs a warning instead of throwing.
            if ( Uri.IsWellFormedUriString( update.EulaUrl, UriKind.Absolute ) ) {
                m_eulaUrls.Add( new Uri( update.EulaUrl ) );
            }
            else {
                Logger.Warn( "Eula URI " + ( update.EulaUrl  ?? "<null>" ) + " is not well-formed. Ignoring." );                
            }

            m_majorVersion = update.MajorVersion;
            m_minorVersion = update.MinorVersion;
            m_partNumber   = update.PartNumber;
            m_productGroup = update.ProductGroup;
            m_productKey   = update.ProductKey;
            m_releaseNotes = update.ReleaseNotes;
            m_isReinstall  = update.IsReinstall;

            // With no subscription, the null-conditional leaves the expiration date null.
            m_expirationDate = subscription?.ExpiresOn;

            // Maps the wire enum to the service's own MapUpdateType case by case. Any value other
            // than the four listed becomes Unspecified.
            switch ( update.UpdateType ) {
                case DtoMapUpdateType.Lifetime:
                    m_updateType = Update.Map.MapUpdateType.Lifetime;
                    break;
                case DtoMapUpdateType.NuMapsGuarantee:
                    m_updateType = Update.Map.MapUpdateType.NuMapsGuarantee;
                    break;
                case DtoMapUpdateType.Onetime:
                    m_updateType = Update.Map.MapUpdateType.Onetime;
                    break;
                case DtoMapUpdateType.Purchasable:
                    m_updateType = Update.Map.MapUpdateType.Purchasable;
                    break;
                default:
                    m_updateType = Update.Map.MapUpdateType.Unspecified;
                    break;
            }
        }
        
        /// <summary>Copy constructing an as-reinstall clone</summary>
        private PreloadedMapUpdate( IPreloadedMapUpdate other, bool? reinstallOverride = null )
        {
            // The key is rebuilt from the other update's group and versions instead of reusing its
            // key object.
            m_updateKey            = new UpdateKey( Update.UpdateType.Map, other.ProductGroup, other.MajorVersion, other.MinorVersion );
            m_canAutoStartDownload = other.CanAutoStartDownload;
            m_displayName          = other.DisplayName;

            // The Uri references are copied into this instance's own list, so adding to the
            // source's list later does not affect the clone.
            m_eulaUrls.AddRange( other.EulaUrls );

            m_majorVersion  = other.MajorVersion;
            m_minorVersion  = other.MinorVersion;
            m_partNumber    = other.PartNumber;
            m_productGroup  = other.ProductGroup;
            m_productKey    = other.ProductKey;
            m_releaseNotes  = other.ReleaseNotes;
            m_updateType    = other.UpdateType;
            m_expirationDate = other.ExpirationDate;

            // When reinstallOverride is given it replaces the copied flag; otherwise the source's
            // IsReinstall is kept.
            m_isReinstall   = reinstallOverride ?? other.IsReinstall;
        }
        
        /// <summary>Creates another UpdateInfo that is identified as a reinstall</summary>
        public IPreloadedMapUpdate AsReinstall()
        {
            // The call always passes true, so calling this on an instance that is already a
            // reinstall yields an equivalent copy.
            return new PreloadedMapUpdate( this, true );
        }

        public IUpdateKey UpdateKey => m_updateKey;
        public bool IsReinstall => m_isReinstall;
        public string PartNumber => m_partNumber;
        public string ProductKey => m_productKey;
        public Update.Map.MapUpdateType UpdateType => m_updateType;
        public int MajorVersion => m_majorVersion;
        public int MinorVersion => m_minorVersion;
        public string ProductGroup => m_productGroup;
        public string DisplayName => m_displayName;
        /// <summary>
        /// AsReadOnly wraps the internal list: callers cannot add to it, but they see the same
        /// items.
        /// </summary>
        public IReadOnlyList<Uri> EulaUrls => m_eulaUrls.AsReadOnly();
        public bool CanAutoStartDownload => m_canAutoStartDownload;
        public string ReleaseNotes => m_releaseNotes;

        public DateTime? ExpirationDate => m_expirationDate;

        /// <summary>
        /// Holds members the serializer found in the data but not in this contract, so they survive
        /// a read-then-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}

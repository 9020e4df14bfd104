/*
 * Builds a serializable, read-only record of a map update from information reported by a device.
 * The public constructor converts the protocol-buffer MapUpdateInfo: it filters the EULA link,
 * attaches an optional subscription expiry and maps the update type onto the local enum. The
 * private constructor copies another IPreloadedMapUpdate, so AsReinstall can return a reinstall
 * copy. The data-contract members let instances be stored and restored by a
 * DataContractSerializer, and ExtensionData keeps any members the serializer does not recognise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Unit;
using NLog;
using MapUpdateTypeProto = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate.MapUpdateType;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// A map update that came with the device. Nothing needs to be downloaded
    /// </summary>
    [DataContract]
    [KnownType(typeof(UpdateKey))]
    public class PreloadedMapUpdate : IExtensibleDataObject, IPreloadedMapUpdate
    {
        /// <summary>
        /// The Name and Order values define the serialized form; changing them stops previously
        /// stored instances from mapping back onto these fields.
        /// </summary>
        [DataMember(Order = 0, Name = "UpdateKey")]
        private readonly IUpdateKey m_updateKey;
        [DataMember(Order = 1, Name = "IsReinstall")]
        private readonly bool m_isReinstall;
        [DataMember(Order = 2, Name = "PartNumber")]
        private readonly string m_partNumber;
        [DataMember(Order = 3, Name = "ProductKey")]
        private readonly string m_productKey;
        [DataMember(Order = 4, Name = "UpdateType")]
        private readonly MapUpdateType m_updateType;
        [DataMember(Order = 5, Name = "MajorVersion")]
        private readonly int m_majorVersion;
        [DataMember(Order = 6, Name = "MinorVersion")]
        private readonly int m_minorVersion;
        [DataMember(Order = 7, Name = "ProductGroup")]
        private readonly string m_productGroup;
        [DataMember(Order = 8, Name = "DisplayName")]
        private readonly string m_displayName;
        /// <summary>
        /// These initializers run only for constructed instances; the data-contract serializer runs
        /// neither constructors nor initializers, so deserialized instances take these lists from
        /// the payload.
        /// </summary>
        [DataMember(Order = 9, Name = "FileToRemove")]
        private readonly List<FileToRemove> m_filesToRemove = new List<FileToRemove>();
        [DataMember(Order = 10, Name = "EulaUrls")]
        private readonly List<Uri> m_eulaUrls = new List<Uri>();
        [DataMember(Order = 11, Name = "CanAutoStartDownload")]
        private readonly bool m_canAutoStartDownload;
        [DataMember(Order = 12, Name = "ReleaseNotes")]
        private readonly string m_releaseNotes;
        [DataMember(Order = 13, Name = "ExpirationDate")]
        private readonly DateTime? m_expirationDate;

        /// <summary>
        /// One shared logger for the class, used only for the EULA warning below.
        /// </summary>
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Instantiate a new map update.
        /// </summary>
        /// <param name="update">The update proto-buffs received from the device.</param>
        /// <param name="subscription">Optional MapCare subscription information if the update is a <c>MapUpdateType.Onetime</c></param>
        public PreloadedMapUpdate(MapUpdateInfo update, MapCareSubscription subscription = null )
        {
            // Checked first because every following line reads from update.
            if (update == null)
            {
                throw new ArgumentNullException("update");
            }

            // The key is made from product group, major and minor version only, so two updates
            // with the same group and version share a key whatever their part numbers.
            m_updateKey = new UpdateKey(Update.UpdateType.Map, update.ProductGroup, update.MajorVersion, 
                update.MinorVersion);
            m_canAutoStartDownload = update.CanAutoStartDownload;
            m_displayName = update.DisplayName;

            // Only an absolute, well-formed URL is kept; a relative, malformed, empty or null one
            // leaves EulaUrls empty rather than throwing.
            if (Uri.IsWellFormedUriString(update.EulaUrl, UriKind.Absolute))
            {
                m_eulaUrls.Add(new Uri(update.EulaUrl));
            }
            else
            {
                // A null URL is logged as <null> so the warning still shows which case occurred.
                Logger.Warn("Eula URI {0} is not well-formed. Ignoring.", update.EulaUrl == null ? "<null>" : update.EulaUrl);
            }

            m_majorVersion = update.MajorVersion;
            m_minorVersion = update.MinorVersion;

            m_partNumber = update.PartNumber;
            m_productGroup = update.ProductGroup;
            m_productKey = update.ProductKey;
            m_releaseNotes = update.ReleaseNotes;
            m_isReinstall = update.IsReinstall;
            // Without a subscription the expiration date is null.
            m_expirationDate = subscription?.ExpiresOn;

            // The protocol enum is translated case by case; for example, Nugmg becomes
            // NuMapsGuarantee.
            switch (update.UpdateType)
            {
                case MapUpdateTypeProto.Lifetime:
                    m_updateType = MapUpdateType.Lifetime;
                    break;
                case MapUpdateTypeProto.Nugmg:
                    m_updateType = MapUpdateType.NuMapsGuarantee;
                    break;
                case MapUpdateTypeProto.Onetime:
                    m_updateType = MapUpdateType.Onetime;
                    break;
                case MapUpdateTypeProto.Purchasable:
                    m_updateType = MapUpdateType.Purchasable;
                    break;
                // Any other protocol value becomes Unspecified instead of failing.
                default:
                    m_updateType = MapUpdateType.Unspecified;
                    break;
            }
        }

        /// <summary>
        /// Copies another update through its interface; when reinstallOverride is null, the
        /// source's reinstall flag is kept.
        /// </summary>
        private PreloadedMapUpdate(IPreloadedMapUpdate other, bool? reinstallOverride = null)
        {
            // The key is rebuilt from the copied fields rather than taken from other.UpdateKey, so
            // it has the same group-and-version form as in the public constructor.
            m_updateKey = new UpdateKey(Update.UpdateType.Map, other.ProductGroup, other.MajorVersion, other.MinorVersion);
            m_canAutoStartDownload = other.CanAutoStartDownload;
            m_displayName = other.DisplayName;
            // The EULA links are copied into this instance's own list, so the copy does not share
            // the source's list.
            m_eulaUrls.AddRange(other.EulaUrls);
            m_majorVersion = other.MajorVersion;
            m_minorVersion = other.MinorVersion;
            m_partNumber = other.PartNumber;
            m_productGroup = other.ProductGroup;
            m_productKey = other.ProductKey;
            m_releaseNotes = other.ReleaseNotes;
            m_updateType = other.UpdateType;
            m_expirationDate = other.ExpirationDate;
            // AsReinstall passes true, for example, so the copy is a reinstall even when the
            // source was not.
            m_isReinstall = reinstallOverride ?? other.IsReinstall;
        }

        /// <summary>
        /// Convert this preloaded update into a reinstall action.
        /// </summary>
        /// <returns>A map update for reinstalling</returns>
        public IPreloadedMapUpdate AsReinstall()
        {
            // Returns a new instance with IsReinstall set to true; this instance is left
            // unchanged.
            return new PreloadedMapUpdate(this, reinstallOverride: true);
        }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.UpdateKey"/>
        /// </summary>
        public IUpdateKey UpdateKey { get { return m_updateKey; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.IsReinstall"/>
        /// </summary>
        public bool IsReinstall { get { return m_isReinstall; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.PartNumber"/>
        /// </summary>
        public string PartNumber { get { return m_partNumber; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.ProductKey"/>
        /// </summary>
        public string ProductKey { get { return m_productKey; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.UpdateType"/>
        /// </summary>
        public MapUpdateType UpdateType { get { return m_updateType; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.MajorVersion"/>
        /// </summary>
        public int MajorVersion { get { return m_majorVersion; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.MinorVersion"/>
        /// </summary>
        public int MinorVersion { get { return m_minorVersion; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.ProductGroup"/>
        /// </summary>
        public string ProductGroup { get { return m_productGroup; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.DisplayName"/>
        /// </summary>
        public string DisplayName { get { return m_displayName; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.EulaUrls"/>
        /// </summary>
        public IReadOnlyList<Uri> EulaUrls { get { return m_eulaUrls.AsReadOnly(); } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.CanAutoStartDownload"/>
        /// </summary>
        public bool CanAutoStartDownload { get { return m_canAutoStartDownload; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.ReleaseNotes"/>
        /// </summary>
        public string ReleaseNotes { get { return m_releaseNotes; } }

        /// <summary>
        /// See <see cref="IPreloadedMapUpdate.ExpirationDate"/>
        /// </summary>
        public DateTime? ExpirationDate { get { return m_expirationDate; } }

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
   }
}

/*
 * Turns a SoftwareUpdateOption into a serializable update description with a derived key, a mapped
 * severity and validated EULA links, and decides whether the update's file can be removed after a
 * restart. The public constructor reads the option. The private copy constructor rebuilds an
 * instance from any ISoftwareUpdate and backs AsReinstall. Both constructors take optional
 * reinstall and restart overrides, which win over the source values when they are not null. All
 * state sits in readonly fields, so an instance does not change after construction.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Device;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.SoftwareUpdate;
using NLog;
using OptionChangeSeverity = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.SoftwareUpdate.ChangeSeverity;

namespace Dorleren.Omt.Service.Update.Software
{
    /// <summary>
    /// The interface-typed fields need their concrete classes registered as known types for
    /// serialization.
    /// </summary>
    [DataContract]
    [KnownType(typeof(UpdateKey))]
    [KnownType(typeof(Downloadable))]
    [KnownType(typeof(Map.AdditionalContent))]
    public class SoftwareUpdate : ISoftwareUpdate
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        [DataMember(Order = 0, Name = "UpdateKey")]
        private readonly IUpdateKey m_updateKey;

        [DataMember(Order = 1, Name = "ChangeSeverity")]
        private readonly SoftwareChangeSeverity m_changeSeverity;

        [DataMember(Order = 2, Name = "ChangeList")]
        private readonly List<string> m_changeList;

        [DataMember(Order = 3, Name = "DisplayName")]
        private readonly string m_displayName;

        /// <summary>
        /// Initialized inline so both constructors can append to it. The option constructor adds at
        /// most one entry.
        /// </summary>
        [DataMember(Order = 4, Name = "EulaUrls")]
        private readonly List<System.Uri> m_eulaUrls = new List<System.Uri>();

        [DataMember(Order = 5, Name = "IsPrimaryFirmware")]
        private readonly bool m_isPrimaryFirmware;

        [DataMember(Order = 6, Name = "IsRecommended")]
        private readonly bool m_isRecommended;

        [DataMember(Order = 7, Name = "IsReinstall")]
        private readonly bool m_isReinstall;

        [DataMember(Order = 8, Name = "IsRestartRequired")]
        private readonly bool m_isRestartRequired;

        [DataMember(Order = 9, Name = "Locale")]
        private readonly string m_locale;

        [DataMember(Order = 10, Name = "PartNumber")]
        private readonly string m_partNumber;

        [DataMember(Order = 11, Name = "Version")]
        private readonly string m_version;

        [DataMember(Order = 12, Name = "Downloadable")]
        private readonly IDownloadable m_downloadable;

        [DataMember(Order = 13, Name = "FilePathOnUnit")]
        private readonly string m_filePathOnUnit;

        [DataMember(Order = 14, Name = "DataType")]
        private readonly string m_dataType;

        /// <summary>
        /// Zero when the option's installation order is not a valid integer.
        /// </summary>
        [DataMember(Order = 15, Name = "InstallationOrder")]
        private readonly int m_installationOrder;

        public IUpdateKey UpdateKey { get { return m_updateKey; } }

        public SoftwareChangeSeverity ChangeSeverity { get { return m_changeSeverity; } }

        /// <summary>
        /// The wrapper is read-only even though the type is IList, so Add or Remove throw
        /// NotSupportedException.
        /// </summary>
        public IList<string> ChangeList { get { return m_changeList.AsReadOnly(); } }

        public string DisplayName { get { return m_displayName; } }

        public IReadOnlyList<System.Uri> EulaUrls { get { return m_eulaUrls.AsReadOnly(); } }

        public bool IsPrimaryFirmware { get { return m_isPrimaryFirmware; } }

        public bool IsRecommended { get { return m_isRecommended; } }

        public bool IsReinstall { get { return m_isReinstall; } }

        public bool IsRestartRequired { get { return m_isRestartRequired; } }

        public string Locale { get { return m_locale; } }

        public string PartNumber { get { return m_partNumber; } }

        public string Version { get { return m_version; } }

        public IDownloadable Downloadable { get { return m_downloadable; } }

        public string FilePathOnUnit { get { return m_filePathOnUnit; } }

        public string DataType
        {
            get { return m_dataType; }
        }

        public int InstallationOrder
        {
            get { return m_installationOrder; }
        }

        public SoftwareUpdate(SoftwareUpdateOption option, bool? reinstallOverride = null, bool? restartOverride = null)
        {
            // Example: part number "ABC" and version "2.10" give "ABC.2.10". For primary firmware
            // the key Id becomes "PrimaryFirmware.ABC.2.10"; otherwise it is "Firmware.ABC.2.10".
            var versionString = string.Format("{0}.{1}", option.PartNumber, option.SoftwareVersion);
            m_updateKey = new UpdateKey(option.IsPrimaryFirmware ? UpdateType.PrimaryFirmware : UpdateType.Firmware, versionString);

            m_changeList = option.Changes ?? new List<string>();
            m_displayName = option.DisplayName;
            m_isPrimaryFirmware = option.IsPrimaryFirmware;
            m_isRecommended = option.IsRecommended;
            m_isRestartRequired = option.IsRestartRequired;
            m_locale = option.Locale;
            m_partNumber = option.PartNumber;
            m_version = option.SoftwareVersion;
            m_downloadable = Dorleren.Omt.Service.Download.Downloadable.Create(m_updateKey, option.Url, null);
            m_filePathOnUnit = option.FilePathOnUnit;
            m_isReinstall = reinstallOverride ?? option.IsReinstall;
            // This assignment comes after the earlier plain copy, so a non-null restartOverride
            // wins over the option's value.
            m_isRestartRequired = restartOverride ?? option.IsRestartRequired;
            m_dataType = option.DataType;
            int readInt;
            // The parse result is ignored. On failure the out value is zero, so "3" gives 3, while
            // null, "" or "first" give 0.
            int.TryParse(option.InstallationOrder, out readInt);
            m_installationOrder = readInt;

            // Important maps to Critical, and the other named values map one to one. Any other
            // value falls back to Unspecified and is logged as a warning instead of throwing.
            switch (option.ChangeSeverity)
            {
                case OptionChangeSeverity.Important:
                    m_changeSeverity = SoftwareChangeSeverity.Critical;
                    break;
                case OptionChangeSeverity.Recommended:
                    m_changeSeverity = SoftwareChangeSeverity.Recommended;
                    break;
                case OptionChangeSeverity.Optional:
                    m_changeSeverity = SoftwareChangeSeverity.Optional;
                    break;
                case OptionChangeSeverity.Unspecified:
                    m_changeSeverity = SoftwareChangeSeverity.Unspecified;
                    break;
                default:
                    m_changeSeverity = SoftwareChangeSeverity.Unspecified;
                    Logger.Warn("Unexpected change severity: {0}", option.ChangeSeverity);
                    break;
            }

            if (!string.IsNullOrWhiteSpace(option.EulaUrl))
            {
                System.Uri readUrl;
                // Only absolute URIs are kept. A relative value such as "eula.html" is logged and
                // dropped, which leaves the list empty.
                var successful = System.Uri.TryCreate(option.EulaUrl, System.UriKind.Absolute, out readUrl);
                if (successful)
                {
                    m_eulaUrls.Add(readUrl);
                }
                else
                {
                    Logger.Warn("Eula URI {0} is not well-formed. Ignoring.", option.EulaUrl);
                }
            }
        }

        /// <summary>
        /// Rebuilds the key from the other update's part number and version, copies the change list
        /// and EULA links into new lists, and keeps the same Downloadable reference.
        /// </summary>
        private SoftwareUpdate(ISoftwareUpdate other, bool? reinstallOverride = null, bool? restartOverride = null)
        {
            var versionString = string.Format("{0}.{1}", other.PartNumber, other.Version);
            m_updateKey = new UpdateKey(other.IsPrimaryFirmware ? UpdateType.PrimaryFirmware : UpdateType.Firmware, versionString);

            m_changeList = other.ChangeList.ToList();
            m_changeSeverity = other.ChangeSeverity;
            m_displayName = other.DisplayName;
            m_downloadable = other.Downloadable;
            m_eulaUrls.AddRange(other.EulaUrls);
            m_filePathOnUnit = other.FilePathOnUnit;
            m_isPrimaryFirmware = other.IsPrimaryFirmware;
            m_isRecommended = other.IsRecommended;
            m_isReinstall = reinstallOverride ?? other.IsReinstall;
            m_isRestartRequired = other.IsRestartRequired;
            m_locale = other.Locale;
            m_partNumber = other.PartNumber;
            m_version = other.Version;
            m_isRestartRequired = restartOverride ?? other.IsRestartRequired;
            m_dataType = other.DataType;
            m_installationOrder = other.InstallationOrder;
        }

        /// <summary>
        /// Returns a new instance with IsReinstall set to true and everything else unchanged; this
        /// instance is left untouched.
        /// </summary>
        public ISoftwareUpdate AsReinstall()
        {
            return new SoftwareUpdate(this, reinstallOverride: true);
        }

        /// <summary>
        /// Returns false when there is no deliverable path. For a device that consumes software
        /// updates, the file is deletable only when the update has no locale and its extension is
        /// neither .lng nor .ln2, ignoring case. For any other device, only primary firmware is
        /// deletable, and one specific part number is excluded. capabilities must not be null.
        /// </summary>
        public bool CanDeleteAfterRestart(ICapabilities capabilities)
        {
            if (Downloadable == null || Downloadable.DeliverablePathAndQuery == null)
            {
                return false;
            }
            var canDelete = false;

            if (capabilities.ConsumesSoftwareUpdates)
            {
                // The query is cut off at the first '?', so "/files/pack.LNG?x=1" yields the
                // extension ".LNG", which blocks deletion.
                var fileDeliverablePath = Downloadable.DeliverablePathAndQuery.ToString().Split('?')[0];
                var fileExtension = Path.GetExtension(fileDeliverablePath);

                if (string.IsNullOrWhiteSpace(Locale))
                {
                    canDelete = !fileExtension.Equals(".lng", System.StringComparison.OrdinalIgnoreCase) && !fileExtension.Equals(".ln2", System.StringComparison.OrdinalIgnoreCase);
                }
            }
            else
            {
                // PartNumber is only read when IsPrimaryFirmware is true, because &&
                // short-circuits.
                canDelete = IsPrimaryFirmware && !PartNumber.Equals("006-B1484-00", System.StringComparison.OrdinalIgnoreCase);
            }

            return canDelete;
        }
    }
}

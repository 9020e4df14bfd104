/*
 * Describes one software or firmware update offered for a device, built from a device-software DTO
 * and then left unchanged. The public constructor derives the update key from part number and
 * semantic version. It flattens all release notes into one change list and wraps the secure
 * download URL as an absolute manifest-type Downloadable. It also works out the file path on the
 * unit, the flags and the install order, with optional overrides for reinstall and restart.
 * AsReinstall copies an instance through the private copy constructor with the reinstall flag
 * forced on. CanDeleteAfterRestart decides from device capabilities whether the installed file may
 * be removed once the unit restarts.
 */
namespace Dorleren.Omt.Service.Update.Software
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Dorleren.Omt.Service.Device;
    using Dorleren.Omt.Service.Download;
    using Dorleren.Omt.Service.Util;

    using NLog;

    public class SoftwareUpdate: ISoftwareUpdate
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IUpdateKey m_updateKey;
        private readonly SoftwareChangeSeverity m_changeSeverity;
        private readonly List<string> m_changeList;
        private readonly string m_displayName;
        private readonly List<Uri> m_eulaUrls = new List<Uri>();
        private readonly bool m_isPrimaryFirmware;
        private readonly bool m_isRecommended;
        private readonly bool m_isReinstall;
        private readonly bool m_isRestartRequired;
        private readonly string m_locale;
        private readonly string m_partNumber;
        private readonly string m_version;
        private readonly IDownloadable m_downloadable;
        private readonly string m_filePathOnUnit;
        private readonly string m_dataType;
        private readonly int m_installationOrder;

        public IUpdateKey UpdateKey => m_updateKey;

        public SoftwareChangeSeverity ChangeSeverity => m_changeSeverity;

        /// <summary>
        /// Callers get a read-only view over the stored list and cannot change it.
        /// </summary>
        public IList<string> ChangeList => m_changeList.AsReadOnly();

        public string DisplayName => m_displayName;

        public IReadOnlyList<Uri> EulaUrls => m_eulaUrls.AsReadOnly();

        public bool IsPrimaryFirmware => m_isPrimaryFirmware;

        public bool IsRecommended => m_isRecommended;

        public bool IsReinstall => m_isReinstall;

        public bool IsRestartRequired => m_isRestartRequired;

        public string Locale => m_locale;

        public string PartNumber => m_partNumber;

        public string Version => m_version;
        public IDownloadable Downloadable => m_downloadable;

        public string FilePathOnUnit => m_filePathOnUnit;

        public string DataType => m_dataType;
        
        public int InstallationOrder => m_installationOrder;

        public SoftwareUpdate(Networking.Omt.Dto.DeviceSoftware.DeviceSoftwareUpdate option, bool? reinstallOverride = null, bool? restartOverride = null)
        {
            // The key id is part number and semantic version joined by a dot. For example, "PN"
            // and "3.2.0" give "PN.3.2.0". Primary firmware and additional software get different
            // update types.
            var keyId = $"{option.PartNumber}.{option.SemanticVersion}";
            m_updateKey = new UpdateKey(option.IsPrimaryFirmware ? UpdateType.PrimarySoftware : UpdateType.AdditionalSoftware, keyId);

            var changeLog = new List<string>();
            // Both ReleaseNotes and each ChangeLog must be non-null. Entries keep the order of
            // notes and then of items within each note.
            foreach (var releaseNote in option.ReleaseNotes)
            {
                foreach (var logItem in releaseNote.ChangeLog)
                {
                    changeLog.Add(logItem);
                }
            }

            m_changeList = changeLog;
            m_displayName = option.ProductName;
            m_isPrimaryFirmware = option.IsPrimaryFirmware;
            // When parsing fails, TryParse leaves severity at the enum's default value, and that
            // value is what ChangeSeverity later exposes.
            SoftwareChangeSeverity severity;
            if (Enum.TryParse(option.Severity, out severity))
            {
                m_isRecommended = severity == SoftwareChangeSeverity.Recommended;
            }
            else
            {
                m_isRecommended = false;
            }
            m_isRecommended = (severity == SoftwareChangeSeverity.Recommended);
            m_isRestartRequired = option.Installation?.IsRestartRequired ?? false;
            m_locale = option.Locale;
            m_partNumber = option.PartNumber;
            // A non-empty display version is preferred for Version, and the semantic version
            // string is used otherwise.
            if (!string.IsNullOrEmpty(option.DisplayVersion))
            {
                m_version = option.DisplayVersion;
            }
            else
            {
                m_version = option.SemanticVersion.ToString();
            }

            // The secure URL is marked absolute and typed as a manifest, carrying the
            // deliverable's size and MD5. For that reason no download hosts are passed to Create
            // below.
            var dto = new Networking.Omt.Dto.Common.UrlDto
            {
                Url = option.Deliverable.SecureDownloadUrl.ToString(),
                Size = option.Deliverable.SizeInBytes,
                Md5 = option.Deliverable.Md5,
                Type = Networking.Omt.Dto.Common.UrlType.Manifest,
                IsRelative = false
            };
            m_downloadable = Download.Downloadable.Create(m_updateKey, dto, null);

            // FilePathOnUnit stays null unless the installation block and its file name are both
            // present. A missing path leaves the bare file name.
            if (option.Installation != null)
            {
                if (option.Installation?.FileName != null)
                {
                    if (option.Installation?.Path != null)
                    {
                        // Path.Combine inserts a separator when needed, e.g. "Dorleren" and
                        // "gupdate.gcd" give "Dorleren\gupdate.gcd".
                        m_filePathOnUnit = Path.Combine(option.Installation.Path, option.Installation.FileName);
                    }
                    else
                    {
                        m_filePathOnUnit = option.Installation.FileName;
                    }
                }
            }

            // An override wins over the DTO. For example, reinstallOverride null with
            // Installation.IsReinstall true gives true, and with no installation block the result
            // is false.
            m_isReinstall = reinstallOverride ?? option.Installation?.IsReinstall ?? false;
            // This assignment decides the final restart flag: restartOverride false beats an
            // installation value of true.
            m_isRestartRequired = restartOverride ?? option.Installation?.IsRestartRequired ?? false;
            m_dataType = option.DataType;
            // A missing installation block or order gives order 0.
            m_installationOrder = option.Installation?.Order ?? 0;
            m_changeSeverity = severity;

            // At most one EULA URL is kept. A blank value is skipped silently, and a value that is
            // not absolute is skipped with a warning.
            if (!string.IsNullOrWhiteSpace(option.EulaUrl))
            {
                Uri eulaUri;
                if (Uri.TryCreate(option.EulaUrl, UriKind.Absolute, out eulaUri))
                {
                    m_eulaUrls.Add(eulaUri);
                }
                else
                {
                    Logger.Warn($"Eula URI {option.EulaUrl} is not well-formed. Ignoring.");
                }
            }
        }

        private SoftwareUpdate(ISoftwareUpdate other, bool? reinstallOverride = null, bool? restartOverride = null)
        {
            // The key id is rebuilt from Version, which holds the display version when the DTO had
            // one. So the copy's key can differ from that of the source.
            var keyId = $"{other.PartNumber}.{other.Version}";
            m_updateKey = new UpdateKey(other.IsPrimaryFirmware ? UpdateType.PrimarySoftware : UpdateType.AdditionalSoftware, keyId);

            // The change list is copied into a new list, while the downloadable and the other
            // values are taken over as they are.
            m_changeList = other.ChangeList.ToList();
            m_changeSeverity = other.ChangeSeverity;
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
            // This assignment sets the restart flag last, so a given restartOverride replaces the
            // value copied just above.
            m_isRestartRequired = restartOverride ?? other.IsRestartRequired;
            m_installationOrder = other.InstallationOrder;
            m_dataType = other.DataType;
        }

        public ISoftwareUpdate AsReinstall()
        {
            // Only the reinstall flag is forced; restart and every other value stay as in this
            // instance.
            return new SoftwareUpdate(this, reinstallOverride: true);
        }

        public bool CanDeleteAfterRestart(ICapabilities capabilities)
        {
            // Without a deliverable URL there is no file to delete, so the answer is false.
            if (Downloadable == null || Downloadable.DeliverablePathAndQuery == null)
            {
                return false;
            }
            bool canDelete = false;

            // When the device consumes software updates, only non-localized files that are not
            // .lng or .ln2 may be deleted. For example, "gupdate.gcd" with an empty locale gives
            // true, while "x.LNG", or any update with a locale, gives false.
            if (capabilities.ConsumesSoftwareUpdates)
            {
                // Extension of the path alone; a query string does not change the result.
                string fileExtension = Path.GetExtension(Downloadable.DeliverablePathAndQuery.ToString().Split('?')[0]);

                if (string.IsNullOrWhiteSpace(Locale))
                {
                    canDelete = !fileExtension.Equals(".lng", StringComparison.OrdinalIgnoreCase)
                                && !fileExtension.Equals(".ln2", StringComparison.OrdinalIgnoreCase);
                }
            }
            else
            {
                // Legacy fuschia part devices do not delete the primary software file after restart
                // unless it is of type bizgps (006-B1484-00) which is an exception
                canDelete = IsPrimaryFirmware && !PartNumber.Equals("006-B1484-00", StringComparison.OrdinalIgnoreCase);
            }
            return canDelete;
        }
    }
}

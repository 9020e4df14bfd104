using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.AutoCheck;

namespace Dorleren.Omt.Service.Update.Software
{
    /// <summary>
    /// Update for software (things like device software updates,
    /// nuvi computer announcements, gps simulator for iPhone, etc.)
    /// </summary>
    /// <seealso cref="IUpdate" />
    /// <seealso cref="ILicensed" />
    public interface ISoftwareUpdate : IUpdate, ILicensed
    {
        /// <summary>
        /// Gets the true severity (i.e. not what is returned by the UPS server).
        /// </summary>
        SoftwareChangeSeverity ChangeSeverity { get; }

        /// <summary>
        /// Gets the change list.
        /// </summary>
        ///
        /// <value>
        /// The change list.
        /// </value>
        IList<string> ChangeList { get; }

        /// <summary>
        /// Gets a value indicating whether this object is primary firmware.
        /// </summary>
        ///
        /// <value>
        /// true if this object is primary firmware, false if not.
        /// </value>
        bool IsPrimaryFirmware { get; }

        /// <summary>
        /// Gets a value indicating whether this object is recommended.
        /// </summary>
        ///
        /// <value>
        /// true if this object is recommended, false if not.
        /// </value>
        bool IsRecommended { get; }

        /// <summary>
        /// Gets a value indicating whether this object is reinstall.
        /// </summary>
        ///
        /// <value>
        /// true if this object is reinstall, false if not.
        /// </value>
        bool IsReinstall { get; }

        /// <summary>
        /// True if this software update will need to reboot the unit.
        /// Default is false and configured by settings in resource file / registry.
        /// </summary>
        bool IsRestartRequired { get; }

        /// <summary>
        /// Gets the locale.
        /// </summary>
        ///
        /// <value>
        /// The locale.
        /// </value>
        string Locale { get; }

        /// <summary>
        /// Gets the part number.
        /// </summary>
        ///
        /// <value>
        /// The part number.
        /// </value>
        string PartNumber { get; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        ///
        /// <value>
        /// The version.
        /// </value>
        string Version { get; }

        /// <summary>
        /// Gets the downloadable.
        /// </summary>
        ///
        /// <value>
        /// The downloadable.
        /// </value>
        IDownloadable Downloadable { get; }

        /// <summary>
        /// The file path for where we store the downloaded update on the unit.
        /// </summary>
        string FilePathOnUnit { get; }

        /// <summary>
        /// Data type of the device that we are updating.
        /// </summary>
        string DataType { get; }

        /// <summary>
        /// Informs the order the package update should be installed.
        /// This is for when we have multiple bulk_update.bin files that
        /// need to be installed -- the lowest value should be installed first
        /// </summary>
        int InstallationOrder { get; }

        /// <summary>
        /// Copies the SoftwareUpdate with IsReinstall set to "true".
        /// </summary>
        /// <returns>Reinstall version of the update.</returns>
        ISoftwareUpdate AsReinstall();

        /// <summary>
        /// CanDeleteAfterRestart takes the device capabilities as input, so the same update can
        /// answer differently for different devices. Callers need to pass the capabilities of the
        /// device the update is going to.
        /// </summary>
        bool CanDeleteAfterRestart(Device.ICapabilities capabilities);
    }

    /// <summary>
    /// Server side version of severity (also defined in the DeviceService.
    /// </summary>
    public enum SoftwareChangeSeverity
    {
        /// <summary>
        /// Unknown severity.
        /// </summary>
        Unspecified,
        /// <summary>
        /// Optional level of severity.
        /// </summary>
        Optional,
        /// <summary>
        /// Recommended level of severity.
        /// </summary>
        Recommended,
        /// <summary>
        /// Critical level of severity.
        /// </summary>
        Critical
    }
}

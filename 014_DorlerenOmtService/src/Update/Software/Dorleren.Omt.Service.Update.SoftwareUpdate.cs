using System.Collections.Generic;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Software
{
    /// <summary>
    /// Unspecified comes first, so a missing severity maps to it and not to Optional.
    /// </summary>
    public enum SoftwareChangeSeverity
    {
        Unspecified,

        Optional,

        Recommended,

        Critical
    }

    public interface ISoftwareUpdate : IUpdate, ILicensed
    {
        SoftwareChangeSeverity ChangeSeverity { get; }

        IList<string> ChangeList { get; }

        bool IsPrimaryFirmware { get; }

        bool IsRecommended { get; }

        bool IsReinstall { get; }

        bool IsRestartRequired { get; }

        string Locale { get; }

        string PartNumber { get; }

        string Version { get; }

        IDownloadable Downloadable { get; }

        string FilePathOnUnit { get; }

        string DataType { get; }

        /// <summary>
        /// Gives the order in which several software updates are installed.
        /// </summary>
        int InstallationOrder { get; }

		/// <summary>Creates a copy as reinstallable update.</summary>
        ISoftwareUpdate AsReinstall();

        /// <summary>Determines if the downloaded file is deletable after restart in the udpate process.
        /// Current (c.a. 2017-02) workaround for the issue that tiles (HD 2.0) are deletable but firmware.gcd is not.</summary>
        /// <param name="capabilities">anything actually without <see cref="Dorleren.Omt.Service.Device.ICapabilities"/></param>
        bool CanDeleteAfterRestart(Dorleren.Omt.Service.Device.ICapabilities capabilities);
    }
}

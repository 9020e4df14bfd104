/*
 * Shapes for a device software update answer, in which each update carries its version strings,
 * its install details and one deliverable to download; the classes hold values only.
 */
using System;
using System.Collections.Generic;

namespace Networking.Omt.Dto.DeviceSoftware
{
    public enum RedemptionStatus
    {
        Success,
        AlreadyRedeemed,
        NotFreeChart
    }

    public class DeviceSoftwareUpdateDeliverable
    {
        public string DownloadUrl { get; set; }
        /// <summary>
        /// Held as a Uri, unlike DownloadUrl, which is a plain string.
        /// </summary>
        public Uri SecureDownloadUrl { get; set; }
        public string Md5 { get; set; }
        public long SizeInBytes { get; set; }
    }

    public class DeviceSoftwareInstallation
    {
        public string FileName { get; set; }
        public string Path { get; set; }
        public int Order { get; set; }
        public bool IsReinstall { get; set; }
        public bool IsRestartRequired { get; set; }
    }

    public class DeviceSoftwareUpdate
    {
        public string PartNumber { get; set; }
        /// <summary>
        /// System.Version compares numerically, so 10.2 sorts after 9.5, while the string Version
        /// compares by characters and puts "10.2" before "9.5".
        /// </summary>
        public Version SemanticVersion { get; set; }
        public string Version { get; set; }
        public string DisplayVersion { get; set; }
        public string ProductName { get; set; }
        public string DataType { get; set; }
        public string Locale { get; set; }
        public bool IsPrimaryFirmware { get; set; }
        public string Severity { get; set; }
        public string EulaUrl { get; set; }
        public List<string> ReleaseNotes { get; set; }
        public DeviceSoftwareInstallation Installation { get; set; }
        public DeviceSoftwareUpdateDeliverable Deliverable { get; set; }
    }

    public class DeviceSoftwareUpdateResponse
    {
        public List<DeviceSoftwareUpdate> Updates { get; set; }
    }
}

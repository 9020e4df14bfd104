using System;
using System.Collections.Generic;

namespace Networking.Omt.Dto.Common
{
    public enum UrlType
    {
        Url,
        Manifest,
        Delivery,
        Deliverable,
        File,
        HTTP,
        Offline,
        http,
        Primary,
        PreviewImage
    }

    public class UrlDto
    {
        public string Url { get; set; }
        public UrlType Type { get; set; }
        public bool IsRelative { get; set; }
        public string Md5 { get; set; }
        public long? Size { get; set; }
    }

    public class DeliverableOption
    {
        public string Url { get; set; }
        public UrlType Type { get; set; }
        public string Md5 { get; set; }
        public long SizeInBytes { get; set; }
    }

    public class DownloadHosts
    {
        public string ForegroundPrimaryHost { get; set; }
        public string BackgroundPrimaryHost { get; set; }
        public List<string> FailoverHosts { get; set; }
    }

    public class Release
    {
        public string ProductGroupCode { get; set; }
        public string ProductGroupName { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
    }

    public class FileToRemove
    {
        public string PartNumber { get; set; }
        public string FileName { get; set; }
        public long SizeInBytes { get; set; }
    }

    public class UnlockSegment
    {
        public long Offset { get; set; }
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// An unlock written into a content file while it is copied: each segment's bytes replace the
    /// file's bytes at the segment's offset.
    /// </summary>
    public class EmbeddedUnlock
    {
        public string PartNumber { get; set; }
        public UnlockSegment[] Segments { get; set; }
    }
}

namespace System.Runtime.CompilerServices
{
    // Lets the records below compile for .NET Framework, which lacks this marker type.
    internal static class IsExternalInit
    {
    }
}

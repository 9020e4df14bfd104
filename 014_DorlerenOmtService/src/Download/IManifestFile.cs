/*
 * One manifest entry: relative URL, optional size and MD5.
 */
using System;

namespace Dorleren.Omt.Service.Download
{
    public interface IManifestFile
    {
        Uri RelativeUrl { get; }
        long? Size { get; }
        string Md5 { get; }
    }
}

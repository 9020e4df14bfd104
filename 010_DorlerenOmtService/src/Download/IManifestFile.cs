/*
 * One manifest entry: a relative URL, a nullable size and an MD5 hash.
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

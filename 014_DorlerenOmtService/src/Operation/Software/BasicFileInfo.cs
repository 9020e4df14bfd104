/*
 * Immutable record of a file's path, size and optional creation date.
 */
using System;

namespace Dorleren.Omt.Service.Operation.Software
{
    public record BasicFileInfo(string Path, long Size, DateTime? CreationDate = null);
}

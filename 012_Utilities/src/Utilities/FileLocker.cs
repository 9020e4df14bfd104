/*
 * Keeps one async reader-writer lock per normalized file path in a process-wide static dictionary,
 * so any callers in the process that name the same file share one lock. Each public method
 * resolves the lock through GetLock and then takes a read or write lock, blocking or async, with
 * or without a cancellation token. Disposing the returned object releases the lock. Entries are
 * never removed, so the dictionary grows with each distinct path.
 */
using System.Collections.Concurrent;
using Nito.AsyncEx;

namespace Utilities;

public static class FileLocker
{
    private static readonly ConcurrentDictionary<string, AsyncReaderWriterLock> Locks = new();

    public static IDisposable ReaderLock(string path) =>
        GetLock(path).ReaderLock();

    public static IDisposable ReaderLock(string path, CancellationToken cancellationToken) =>
        GetLock(path).ReaderLock(cancellationToken);

    public static Task<IDisposable> ReaderLockAsync(string path) =>
        GetLock(path).ReaderLockAsync();

    public static Task<IDisposable> ReaderLockAsync(string path, CancellationToken cancellationToken) =>
        GetLock(path).ReaderLockAsync(cancellationToken);

    public static IDisposable WriterLock(string path) =>
        GetLock(path).WriterLock();

    public static IDisposable WriterLock(string path, CancellationToken cancellationToken) =>
        GetLock(path).WriterLock(cancellationToken);

    public static Task<IDisposable> WriterLockAsync(string path) =>
        GetLock(path).WriterLockAsync();

    public static Task<IDisposable> WriterLockAsync(string path, CancellationToken cancellationToken) =>
        GetLock(path).WriterLockAsync(cancellationToken);

    private static AsyncReaderWriterLock GetLock(string path) =>
        Locks.GetOrAdd(NormalizePath(path), _ => new AsyncReaderWriterLock());

    /// <summary>
    /// An input that parses as an absolute URI is expanded to a full local path, while any other
    /// input only has its separators unified, so relative paths are not resolved. Trailing
    /// separators are then trimmed and the result is lowercased. For example, "Dir/Sub/" and
    /// "dir/sub" both become "dir/sub" and share one lock, even on a case-sensitive file system.
    /// </summary>
    private static string NormalizePath(string path)
    {
        if (Uri.TryCreate(path, UriKind.Absolute, out var uri))
            path = Path.GetFullPath(uri.LocalPath);
        else
            path = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

        return path
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
            .ToLowerInvariant();
    }
}

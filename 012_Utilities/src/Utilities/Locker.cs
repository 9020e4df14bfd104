/*
 * Hands out one async mutual-exclusion lock per key, created on first use. Keys match by Equals
 * and GetHashCode, and only callers using the same Locker instance exclude each other. Entries are
 * never removed.
 */
using System.Collections.Concurrent;
using Nito.AsyncEx;

namespace Utilities;

public class Locker
{
    private readonly ConcurrentDictionary<object, AsyncLock> _locks = new();

    public IDisposable Lock(object key) =>
        GetLock(key).Lock();

    public IDisposable Lock(object key, CancellationToken cancellationToken) =>
        GetLock(key).Lock(cancellationToken);

    public Task<IDisposable> LockAsync(object key) =>
        GetLock(key).LockAsync();

    public Task<IDisposable> LockAsync(object key, CancellationToken cancellationToken) =>
        GetLock(key).LockAsync(cancellationToken);

    private AsyncLock GetLock(object key) => _locks.GetOrAdd(key, _ => new AsyncLock());
}

using System.Runtime.CompilerServices;
using Nito.AsyncEx;

namespace Utilities;

/// <summary>
/// Wraps an AsyncLazy so its value can be discarded and recomputed. Reset swaps in a fresh
/// AsyncLazy built from the same factory and flags, and awaiting the object awaits whichever one is
/// current. The lock keeps reads and replacements of that reference consistent.
/// </summary>
public class ResettableAsyncLazy<T>
{
    private readonly Func<Task<T>> _factory;
    private readonly AsyncLazyFlags _flags;
    private readonly object _lock = new();
    private AsyncLazy<T> _lazy;

    public ResettableAsyncLazy(Func<Task<T>> factory, AsyncLazyFlags flags = AsyncLazyFlags.None)
    {
        _factory = factory;
        _flags = flags;
        _lazy = new AsyncLazy<T>(_factory, _flags);
    }

    public TaskStatus Status
    {
        get
        {
            // Reading the Task starts the factory if it has not run, so checking Status triggers
            // the computation.
            lock (_lock) return _lazy.Task.Status;
        }
    }

    public void Reset()
    {
        lock (_lock) _lazy = new AsyncLazy<T>(_factory, _flags);
    }

    public TaskAwaiter<T> GetAwaiter()
    {
        // Awaiters obtained before a Reset keep waiting on the old task.
        lock (_lock) return _lazy.Task.GetAwaiter();
    }
}

/*
 * Loads and saves settings objects as files under a special folder, caching each loaded object by
 * its type and an optional unit id. Every public entry point takes one static semaphore, so reads,
 * writes and deletes run one at a time across all settings types. A read tries the cache, then
 * disk, and otherwise builds a default through the type's private constructor and writes it out at
 * once. SetAsync finds the cache key by the object's reference, so only an object obtained from
 * GetAsync can be saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Util;
using NLog;

namespace Dorleren.Omt.Service.Settings
{
    public static class SettingsManager
    {
        private static readonly Logger                           Logger        = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Memoized file path per cache key; it is read and written only while the semaphore is
        /// held.
        /// </summary>
        private static readonly Dictionary<CacheKey, string>     Paths         = new Dictionary<CacheKey, string>();
        /// <summary>
        /// One permit, used as an async lock. The private read and write helpers assume the caller
        /// already holds it, and SemaphoreSlim is not reentrant, so calling a public method from
        /// inside them would wait forever.
        /// </summary>
        private static readonly SemaphoreSlim                    Semaphore     = new SemaphoreSlim(1);
        /// <summary>
        /// Holds the live instances handed to callers, so every GetAsync for the same key returns
        /// the same object.
        /// </summary>
        private static readonly Dictionary<CacheKey, object>     SettingsCache = new Dictionary<CacheKey, object>();

        public static async Task DeleteAsync<T>(uint unitId) where T : DeviceSettings
        {
            await Semaphore.WaitAsync();

            try {
                var key = new CacheKey(typeof(T), unitId);

                // Dropping the cache entry means the next GetAsync for this unit reads from disk
                // or rebuilds defaults.
                SettingsCache.Remove(key);
                await Serializer.DeleteAsync(GetSpecialFolderSerializableAttributePath(key));
            }
            finally {
                Semaphore.Release();
            }
        }
        
        /// <summary>
        /// This key has no unit id, so the file path has no unit folder segment.
        /// </summary>
        public static Task<T?> GetAsync<T>() where T : class => GetAsync<T>(new CacheKey(typeof(T)));

        public static Task<T?> GetAsync<T>(uint unitId) where T : DeviceSettings => GetAsync<T>(new CacheKey(typeof(T), unitId));
        
        public static async Task<bool> SetAsync<T>(T obj) where T : class
        {
            await Semaphore.WaitAsync();
            
            try {
                // The == test compares references, because Value is typed object. Single throws
                // InvalidOperationException when the object was never cached, for example one
                // built by the caller, and also when it is cached under two keys. The finally
                // block still releases the semaphore.
                var key = SettingsCache.Single(i => i.Value == obj).Key;
                
                // A failed write comes back as false rather than as an exception.
                return await WriteAsync(obj, key);
            }
            finally {
                Semaphore.Release();
            }
        }
        
        private static async Task<T?> GetAsync<T>( CacheKey key ) where T : class
        {
            await Semaphore.WaitAsync();
            
            try {
                return await ReadAsync<T>( key );
            }
            finally {
                Semaphore.Release();
            }
        }

        private static async Task<T?> ReadAsync<T>(CacheKey key) where T : class
        {
            try {
                // A cache hit skips the disk entirely.
                if (SettingsCache.ContainsKey(key))
                    return (T) SettingsCache[key];

                var obj = await Serializer.ReadAsync<T>(GetSpecialFolderSerializableAttributePath(key));

                // A null result from the serializer falls through to the defaults below, as does
                // any caught exception.
                if (obj is not null)
                {
                    SettingsCache[key] = obj;
                    return obj;
                }
            }
            catch (Exception e) {
                Logger.Error(e, $"Unable to read settings {typeof(T).FullName}. Providing defaults.");
            }

            // Passing true lets Activator call private parameterless constructors such as those of
            // DeviceSettings and UserSettings; this line is outside the try, so its failures reach
            // the caller.
            var instance = (T) Activator.CreateInstance(typeof(T), true);

            // The write result is ignored. If the write fails, the instance is still returned but
            // is not cached, so the next read builds defaults again.
            await WriteAsync(instance, key);
            return instance;
        }

        private static async Task<bool> WriteAsync<T>(T obj, CacheKey key) where T : class
        {
            try {
                await Serializer.WriteAsync(obj, GetSpecialFolderSerializableAttributePath(key));
                
                // Caching only after a successful write keeps the cache in step with what is on
                // disk.
                SettingsCache[key] = obj;
            }
            catch ( Exception e ) {
                Logger.Error(e, $"Unable to write settings {typeof(T).FullName}.");
                
                // Once uncached, the object can no longer be saved: a later SetAsync with it fails
                // in Single until the settings are read again.
                SettingsCache.Remove(key);
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method determines the path name for a serializable object. It is important this path does not
        /// change across application upgrades. When paths change we must implement a datastore converter.
        /// Current datastore: EnvironmentSpecialFolder -> Dorleren -> UnitId -> Type.dat
        /// </summary>
        private static string GetSpecialFolderSerializableAttributePath(CacheKey key)
        {
            if (!Paths.ContainsKey(key))
            {
                // The type must carry SpecialFolderSerializableAttribute, whose Value selects the
                // base folder; the attribute is dereferenced below without a check.
                var attribute = key.Type.GetCustomAttribute<SpecialFolderSerializableAttribute>();

                // Example: unit 1234 gives <LocalAppData>\Dorleren\1234\DeviceSettings.dat; a null
                // unit id gives an empty segment that Path.Combine skips.
                Paths[key] = Path.Combine( Environment.GetFolderPath( attribute.Value ), "Dorleren", $"{key.UnitId}", $"{key.Type.Name}.dat" );
            }

            return Paths[key];
        }
        
        /// <summary>
        /// Key with value equality over a type and an optional unit id, used by both the object
        /// cache and the path cache.
        /// </summary>
        private sealed class CacheKey
        {
            public Type  Type   { get; }
            public uint? UnitId { get; }
            
            public CacheKey(Type type, uint? unitId = null)
            {
                Type   = type;
                UnitId = unitId;
            }

            public override bool Equals(object obj) {
                if ( obj is null )
                    return false;

                // A null UnitId equals only null, so a type's key without a unit and each of its
                // unit keys stay distinct.
                if ( obj is CacheKey other && Type == other.Type && UnitId == other.UnitId )
                    return true;

                return false;
            }
            
            public override int GetHashCode() {
                unchecked {
                    // Combines the two hashes, with a null UnitId hashing to 0; unchecked lets the
                    // multiplication wrap instead of throwing on overflow.
                    return ( Type.GetHashCode() * 397 ) ^ UnitId.GetHashCode();
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

using NLog;

using static System.Environment;


namespace Dorleren.Omt.Service.Util
{
	/// <summary>
	/// Maps an artist and album pair to a cached art file on disk. One semaphore serialises every
	/// use of the in-memory index and of its file.
	/// </summary>
	public static class AlbumArtCacheManager
	{
		private static readonly string LocalAppDataPath = GetFolderPath(SpecialFolder.CommonApplicationData);

		private static readonly string ArtCacheDirectory = Path.Combine(LocalAppDataPath, "Dorleren", "MediaCache");

		private static readonly string CacheFilePath = Path.Combine(LocalAppDataPath, "Dorleren", "MediaCache.dat");

		private static readonly SemaphoreSlim CacheSemaphore = new SemaphoreSlim(1);

		private static readonly Timer CacheTimer = new Timer(SaveCache);

		/// <summary>
		/// Null until the first GetAsync or TryAddAsync loads it under the semaphore.
		/// </summary>
		private static Dictionary<int, string> Cache;

		public static async Task<string> GetAsync(string artist, string album)
		{
			if (string.IsNullOrWhiteSpace(artist) || string.IsNullOrWhiteSpace(album))
			{
				return null;
			}

			await CacheSemaphore.WaitAsync().ConfigureAwait(false);

			try
			{
				await LoadCacheFromDiskAsync().ConfigureAwait(false);

				// The key is the string hash of artist and album joined, so different pairs can
				// share a key. For example, "ab"+"c" and "a"+"bc" produce the same key.
				// String.GetHashCode is also not guaranteed to stay the same between runtime
				// builds, so saved keys may stop matching.
				int hash = (artist + album).GetHashCode();

				if (Cache.TryGetValue(hash, out string artPath))
				{
					if (File.Exists(artPath))
					{
						return artPath;
					}

					// Stale entries are removed in memory only. The file is not rewritten until a
					// later add schedules a save.
					Cache.Remove(hash);
				}

				return null;
			}
			finally
			{
				CacheSemaphore.Release();
			}
		}

		public static async Task TryAddAsync(string artist, string album, Func<Task<byte[]>> byteFunc)
		{
			// Album art cache needs both the album and track and artist for calculating a hash. If it's not available,
			// throw it away.
			if (string.IsNullOrWhiteSpace(artist) || string.IsNullOrWhiteSpace(album))
			{
				return;
			}

			await CacheSemaphore.WaitAsync().ConfigureAwait(false);

			try
			{
				await LoadCacheFromDiskAsync().ConfigureAwait(false);

				int hash = (artist + album).GetHashCode();

				// An existing key, even one pointing at a deleted file, blocks the add until
				// GetAsync has removed it.
				if (Cache.ContainsKey(hash))
				{
					return;
				}

				byte[] bytes = null;

				try
				{
					bytes = await byteFunc().ConfigureAwait(false);
				}
				catch (Exception e)
				{
					Logger.Error(e, "Unable to retrieve album art bytes.");
				}

				// Failures or empty art are not recorded, so a later call tries to fetch them
				// again.
				if (bytes == null || (bytes.Length == 0))
				{
					return;
				}

				var hashString = new System.Text.StringBuilder();

				using (var md5Hash = MD5.Create())
				{
					byte[] data = md5Hash.ComputeHash(bytes);

					for (int i = 0; i < data.Length; i++)
					{
						hashString.Append(data[i].ToString("X2"));
					}
				}

				// Path name matches API use for GAF files.
				string artPath = Path.Combine(ArtCacheDirectory, $"{hashString}.gaf");

				Directory.CreateDirectory(Path.GetDirectoryName(artPath));

				await Serializer.WriteAsync(bytes, artPath).ConfigureAwait(false);

				Cache[hash] = artPath;

				// We just wrote art. Schedule a cache update. Any existing updates will be cancelled. 
				// Also we are about to finish with the cache so let's save it in 1 second. 
				CacheTimer.Change(TimeSpan.FromSeconds(1), Timeout.InfiniteTimeSpan);
			}
			catch (Exception e)
			{
				Logger.Error(e, "Failed to update album art cache.");
			}
			finally
			{
				CacheSemaphore.Release();
			}
		}

		private static async Task LoadCacheFromDiskAsync()
		{
			if (Cache != null)
			{
				return;
			}

			try
			{
				// An unreadable or missing cache file starts an empty index instead of failing.
				Cache = await Serializer.ReadAsync<Dictionary<int, string>>(CacheFilePath).ConfigureAwait(false) ?? new Dictionary<int, string>();
			}
			catch
			{
				Cache = new Dictionary<int, string>();
			}
		}

		/// <summary>
		/// Runs on a timer thread. It waits for the same semaphore so that it never serialises the
		/// index while it is being changed.
		/// </summary>
		private static async void SaveCache(object state)
		{
			await CacheSemaphore.WaitAsync().ConfigureAwait(false);

			try
			{
				await Serializer.WriteAsync(Cache, CacheFilePath).ConfigureAwait(false);
			}
			catch { } // There's no way to handle this. Also let's not bother the user with failed cache writes.
			finally
			{
				CacheSemaphore.Release();
			}
		}

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
	}
}

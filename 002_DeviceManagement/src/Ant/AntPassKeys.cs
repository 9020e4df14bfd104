/*
 * Keeps one pass key per ANT device as a binary file at <root>/<deviceId>/antkey.bin, and computes
 * the fixed key for factory paired devices. All paths come from GetAntKeyPath, which creates the
 * device folder first. File access is serialized on one per-instance lock.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;

namespace DeviceManagement.Ant
{
	/// <summary>
	/// Stores pass keys on the file system
	/// </summary>
	public class AntPassKeys
	{
		private static readonly ILogger _logger = Log.CreateLogger<AntPassKeys>();

		private readonly string _localAppPath;
		private readonly object _lock = new();

		public AntPassKeys()
		{
			// The default root is the local application data folder, then a fixed vendor folder,
			// then the AppDomain friendly name without its extension.
			var executeable = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
			var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			_localAppPath = Path.Combine(localApplicationData, "Dorleren", executeable);
		}

		/// <summary>
		/// Keeps the pass keys under the given folder instead.
		/// </summary>
		public AntPassKeys(string path)
		{
			_localAppPath = path;
		}

		public void SetPassKey(uint deviceId, byte[] passkey)
		{
			var filePath = GetAntKeyPath(deviceId);

			try
			{
				lock (_lock)
				{
					File.WriteAllBytes(filePath, passkey);
				}
			}
			catch (Exception exception)
			{
				// Any failure is logged and swallowed, so the caller gets no error.
				_logger.LogWarning(exception, $"Failed to set passkey for device {deviceId}.");
			}
		}

		public byte[] GetPassKey(uint deviceId)
		{       
			var filePath = GetAntKeyPath(deviceId);

			try
			{
				lock (_lock)
				{
					if (File.Exists(filePath))
					{
						return File.ReadAllBytes(filePath);
					}
				}
			}
			catch (IOException exception)
			{
				_logger.LogWarning(exception, $"Failed to get pass key for device {deviceId}.");
			}

			// Null means the key file is absent or could not be read.
			return null;
		}

		public bool ContainsPassKey(uint deviceId)
		{
			var filePath = GetAntKeyPath(deviceId);

			lock (_lock)
			{
				return File.Exists(filePath);
			}
		}

		public void ClearPassKey(uint deviceId)
		{
			var filePath = GetAntKeyPath(deviceId);

			try
			{
				lock (_lock)
				{
					// File.Delete does not throw for a missing file, so clearing an absent key
					// does nothing.
					File.Delete(filePath);
				}
			}
			catch (IOException exception)
			{
				_logger.LogWarning(exception, "Failed to delete pass key");
			}
		}

	    /// <summary>
	    /// Computes the key for a factory paired device
	    /// </summary>
	    /// <param name="deviceId">The device Id</param>
	    /// <returns>The passkey</returns>
	    public static byte[] ComputeFactoryPairedDevicePasskey(uint deviceId)
	    {
	        const UInt32 key0 = 0x7D215ABB, key1 = 0x42B93F06;
	        // The high 32 bits are deviceId XOR key0 and the low 32 bits are deviceId XOR key1;
	        // the low part fits in 32 bits, so the addition acts as a bitwise OR.
	        var key = ((UInt64)(deviceId ^ key0) << 32) + (deviceId ^ key1);
	        var passKey = new byte[8];
	        var i = 0;
	        // Writes the key least significant byte first, eight bytes in all.
	        for (var shift = 0; shift < sizeof(UInt64) * 8; shift += 8)
	        {
	            passKey[i++] = (byte)((key >> shift) & 0xFF);
	        }

	        return passKey;
	    }

	    private string GetAntKeyPath(uint deviceId)
		{
			// Example: device 42 gives <root>/42/antkey.bin.
			var path = Path.Combine(_localAppPath, deviceId.ToString());
			Directory.CreateDirectory(path);
			return Path.Combine(path, "antkey.bin");
		}
	}
}

/*
 * Simulates device plug events from JSON files with the .vgd extension under a per-user
 * application data folder. Each file holds a Connected flag, and the device itself is built from
 * the XML file beside it with the same base name. Devices are tracked by file path, so a
 * connection is raised once until the flag is cleared. StartAsync enables watching and scans
 * existing files, and if the folder is missing at construction nothing is watched.
 */
using DeviceManagement.Detection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DeviceManagement.Virtual;

internal sealed class VirtualDeviceWatcher : IDeviceWatcher
{
	private readonly FileSystemWatcher? _fsw;
	private readonly Dictionary<string, VirtualDevice> _devices = new();

	public static readonly string VirtualDevicesPath = Path.Combine(
		Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
		"Dorleren",
		"VirtualDevices");

	public VirtualDeviceWatcher()
	{
		if (Directory.Exists(VirtualDevicesPath))
		{
			_fsw = new FileSystemWatcher(VirtualDevicesPath, "*.vgd");
			_fsw.Changed += FileSystemWatcherOnChanged;
			_fsw.IncludeSubdirectories = true;
			_fsw.NotifyFilter = NotifyFilters.LastWrite;
		}
	}

	public event Action<Device>? DeviceConnected;

	public event Action<Device>? DeviceDisconnected;

	public Task StartAsync()
	{
		if (_fsw is null)
		{
			return Task.CompletedTask;
		}

		_fsw.EnableRaisingEvents = true;

		var files = Directory.EnumerateFiles(VirtualDevicesPath, "*.vgd", SearchOption.AllDirectories);
		foreach (var file in files)
		{
			// Devices present at start get DateTime.MinValue as mount time, while changed files
			// get the current UTC time.
			HandleDeviceConnection(file, DateTime.MinValue);
		}

		return Task.CompletedTask;
	}

	public void Stop()
	{
		if (_fsw is null)
		{
			return;
		}

		_fsw.EnableRaisingEvents = false;
	}

	private void FileSystemWatcherOnChanged(object sender, FileSystemEventArgs e)
	{
		HandleDeviceConnection(e.FullPath, DateTime.UtcNow);
	}

	/// <summary>
	/// The lock is held because watcher events arrive on pool threads while StartAsync may still be
	/// scanning. Every failure, including exceptions thrown by event handlers, is swallowed.
	/// </summary>
	private void HandleDeviceConnection(string vgdPath, DateTime mountTime)
	{
		lock (_devices)
		try
		{
			var vgd = JsonConvert.DeserializeObject<VirtualDorlerenDevice>(File.ReadAllText(vgdPath));
			if (vgd.Connected && !_devices.ContainsKey(vgdPath))
			{
				var xmlPath = Path.ChangeExtension(vgdPath, "xml");
				var xml = File.ReadAllText(xmlPath);
				var xmlDevice = DeviceXmlUtil.Serializer.Deserialize(xml);

				var device = new VirtualDevice(xmlDevice, DeviceType.UMS, mountTime);
				_devices[vgdPath] = device;
				DeviceConnected?.Invoke(device);
			}
			else
			{
				if (!vgd.Connected && _devices.TryGetValue(vgdPath, out var device))
				{
					DeviceDisconnected?.Invoke(device);
					_devices.Remove(vgdPath);
				}
			}
		}
		catch
		{
			// Ignore bad files, wrong timing, etc
		}
	}

	private record VirtualDorlerenDevice(bool Connected);
}

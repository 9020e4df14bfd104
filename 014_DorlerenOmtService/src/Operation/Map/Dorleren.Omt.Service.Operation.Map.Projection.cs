/*
 * Captures, at one moment, the device's storage state and the map content to install, for capacity
 * rules to read. `Create` awaits the SD directory probe first and then calls the private
 * constructor, which reads the rest synchronously. The constructor reads free and total space, the
 * SD marker file and the language packs. It also works out which internal file and data type the
 * map would occupy. Everything is fixed at construction except the two removable-file
 * dictionaries. These are the caller's own instances, held by reference, so their sums and key
 * lists reflect any later change made to them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Language;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map;

public class Projection : IProjection
{
	private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

	private readonly IMapContent m_mapContent;

	private readonly long m_internalFree;

	private readonly long m_sdFree;

	private readonly long m_totalSdSize;

	private readonly long m_minSdCapacity;

	private readonly long m_maxSdCapacity;

	private readonly bool m_isSdPresent;

	private readonly bool m_hasUsedSdBefore;

	private readonly Dictionary<string, long> m_existingInternalFiles;

	private readonly Dictionary<string, long> m_existingSdFiles;

	private readonly IReadOnlyList<ISoftwareUpdate> m_existingSoftwareUpdates;

	private readonly Locales m_locales;

	private readonly string m_internalPromPath;

	private readonly DeviceDataType m_promDataType;

	public long InternalFree => m_internalFree;

	public bool IsSdPresent => m_isSdPresent;

	public long SdFree => m_sdFree;

	public long TotalSdSize => m_totalSdSize;

	public long MinSdCapacity => m_minSdCapacity;

	public long MaxSdCapacity => m_maxSdCapacity;

	public bool HasInstalledToSdPreviously => m_hasUsedSdBefore;

	/// <summary>
	/// Recomputed on every read; for example, entries of 100 and 250 give 350.
	/// </summary>
	public long SizeOfRemovableInternalFiles => m_existingInternalFiles.Values.Sum();

	public long SizeOfRemovableSdFiles => m_existingSdFiles.Values.Sum();

	/// <summary>
	/// Each call returns a new list copied from the keys, so callers cannot change the dictionary
	/// through it.
	/// </summary>
	public IReadOnlyList<string> RemovableInternalFiles => m_existingInternalFiles.Keys.ToList();

	public Dictionary<string, long> RemovableInternalFilesDictionary => m_existingInternalFiles;

	public IReadOnlyList<string> RemovableSdFiles => m_existingSdFiles.Keys.ToList();

	public Dictionary<string, long> RemovableSdFilesDictionary => m_existingSdFiles;

	public IMapContent MapContent => m_mapContent;

	public long SizeOfMapImage => m_mapContent.ImageSize;

	/// <summary>
	/// Additional content with no known size counts as 0 bytes.
	/// </summary>
	public long SizeOfMapAdditions => m_mapContent.AdditionalContent.Sum((IAdditionalContent x) => x.Size.GetValueOrDefault());

	public long TotalSizeOfMapContent => SizeOfMapImage + SizeOfMapAdditions;

	public string InternalMapFileName => m_internalPromPath;

	public DeviceDataType InternalMapDataType => m_promDataType;

	public IReadOnlyList<ISoftwareUpdate> ExistingSoftwareUpdates => m_existingSoftwareUpdates;

	public Locales Locales => m_locales;

	/// <summary>
	/// The SD presence check is the only awaited step, and a constructor cannot await, so this
	/// factory is the only way to build an instance.
	/// </summary>
	public static async Task<Projection> Create(IDetailedDevice device, IMapContent content, IDeviceIO deviceIO, Dictionary<string, long> internalFilesToRemove, Dictionary<string, long> sdFilesToRemove, string existingPromPath, IEnumerable<ISoftwareUpdate> existingSoftwareUpdates)
	{
		// An empty relative path probes the SD root itself.
		bool isSdPresent = await deviceIO.DirectoryExistsAsync(StorageLocation.Sd, device.MountPoint, string.Empty);
		return new Projection(device, content, deviceIO, internalFilesToRemove, sdFilesToRemove, existingPromPath, existingSoftwareUpdates, isSdPresent);
	}

	private Projection(IDetailedDevice device, IMapContent content, IDeviceIO deviceIO, Dictionary<string, long> internalFilesToRemove, Dictionary<string, long> sdFilesToRemove, string existingPromPath, IEnumerable<ISoftwareUpdate> existingSoftwareUpdates, bool isSdPresent)
	{
		m_mapContent = content;
		m_internalFree = deviceIO.FreeInternalSpace(device.MountPoint);
		m_isSdPresent = isSdPresent;
		// Without an SD card, free and total SD space are 0 and the SD card is never queried.
		m_sdFree = (m_isSdPresent ? deviceIO.FreeSDSpace(device.MountPoint) : 0);
		m_totalSdSize = (m_isSdPresent ? deviceIO.TotalSDCapacity(device.MountPoint) : 0);
		m_minSdCapacity = device.SdCardInfo.CalculatedMinSize;
		m_maxSdCapacity = device.SdCardInfo.CalculatedMaxSize;
		// The marker file is checked only when an SD card is present; otherwise this is false.
		m_hasUsedSdBefore = m_isSdPresent && deviceIO.FileExistsSD(device.MountPoint, "Dorleren\\gmappupdate.gsd");
		m_existingInternalFiles = internalFilesToRemove;
		m_existingSdFiles = sdFilesToRemove;
		LanguagePackHelper languagePackHelper = new LanguagePackHelper();
		m_locales = languagePackHelper.GetLanguagePacks(device, deviceIO);
		IEnumerable<ISoftwareUpdate> softwareUpdates = existingSoftwareUpdates;
		// A null list of updates becomes an empty one, so `ExistingSoftwareUpdates` is never null.
		if (softwareUpdates == null)
		{
			softwareUpdates = Enumerable.Empty<SoftwareUpdate>();
		}
		m_existingSoftwareUpdates = new List<ISoftwareUpdate>(softwareUpdates).AsReadOnly();
		// `Path.GetFileName` returns null for a null path, which the lambda and the whitespace
		// check below allow for.
		string existingMapName = Path.GetFileName(existingPromPath);
		if (content.ContentType == "PreProgrammedMaps")
		{
			List<DeviceDataType> promDataTypes = device.GetPromDataTypes().ToList();
			// The pattern is `FileBase`, an optional digit, any one character (the dot is
			// unescaped) and `FileExtension`, matched case-insensitively and unanchored. With base
			// "abc" and extension "img", both "ABC2.img" and "x_abc.img" match.
			DeviceDataType dt = promDataTypes.FirstOrDefault((DeviceDataType x) => existingMapName != null && Regex.IsMatch(existingMapName, x.FileBase + "[0-9]?." + x.FileExtension, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant));
			if (dt != null)
			{
				m_internalPromPath = existingMapName;
				m_promDataType = dt;
				return;
			}
			else if (promDataTypes.Count == 1 && device.GetPromFiles().Count() <= 1)
			{
				m_promDataType = promDataTypes.First();
				m_internalPromPath = Path.ChangeExtension(m_promDataType.FileBase, m_promDataType.FileExtension);
				return;
			}
		}
		else
		{
			// `SingleOrDefault` throws if more than one data type is registered for this content
			// type. A data type is kept only when an existing map name is also known.
			DeviceDataType dataType = device.DataTypes[content.ContentType].SingleOrDefault();
			if (dataType != null && !string.IsNullOrWhiteSpace(existingMapName))
			{
				m_promDataType = dataType;
				m_internalPromPath = existingMapName;
			}
			// This branch returns without logging, even when nothing was resolved.
			return;
		}
		// Reached only for preprogrammed maps when neither case above matched, leaving
		// `InternalMapFileName` and `InternalMapDataType` null.
		Logger.Warn("Unable to determine where map would be installed internally. Only SD installations should be attempted.");
	}
}

/*
 * Reads and writes a small text file on the device recording primary and secondary language-pack
 * locales as "primary:second1,second2". Reads look for the file beside the device's first
 * GetPromFiles entry, then under the default .system folder. Writes pick the folder by whether
 * that entry has a path, delete any old file and transfer the new text. Set replaces the list with
 * one primary locale, while Add reads the current list and appends a secondary. Locale codes are
 * normalized and mapped to display names through a fixed table.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Util.Progress;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Language
{
	public class LanguagePackHelper : ILanguagePackHelper
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private const string DefaultLanguagePackPath = ".system";

		private const string LanguagePackFileName = "express_lang_packs";

		/// <summary>
		/// Keys are lowercase with underscores; lookups lowercase their input first, and
		/// NormalizeLocale also turns hyphens into underscores before checking.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> FriendlyNames = new Dictionary<string, string>
		{
			["af"] = "Afrikaans",
			["ar"] = "العربية",
			["bg"] = "български език",
			["ca"] = "Català",
			["cs"] = "Čeština",
			["da"] = "Dansk",
			["de"] = "Deutsch",
			["el"] = "Ελληνικά",
			["en"] = "English",
			["es"] = "Español",
			["et"] = "Eesti",
			["fa"] = "فارسی",
			["fi"] = "Suomi",
			["fr"] = "Français",
			["he"] = "עברית",
			["hr"] = "Hrvatski",
			["hu"] = "Magyar",
			["id"] = "Bahasa Indonesia",
			["is"] = "Íslenska",
			["it"] = "Italiano",
			["ja"] = "日本語",
			["ko"] = "한국어",
			["lb"] = "Lëtzebuergesch",
			["lt"] = "Lietuvių",
			["lv"] = "Latviešu",
			["ms"] = "Bahasa Melayu",
			["mn_mn"] = "Монгол хэл",
			["nb"] = "Norsk Bokmål",
			["nl"] = "Nederlands",
			["nn"] = "Norsk Nynorsk",
			["no"] = "Norsk",
			["pl"] = "Polski",
			["pt"] = "Português (Portugal)",
			["pt_br"] = "Português (Brasil)",
			["pt_pt"] = "Português (Portugal)",
			["ro"] = "Română",
			["ru"] = "Pусский",
			["sk"] = "Slovenčina",
			["sl"] = "Slovenski",
			["sr"] = "Cрпски",
			["sv"] = "Svenska",
			["th"] = "ไทย",
			["tr"] = "Türkçe",
			["uk"] = "Українська",
			["vi_vn"] = "Vietnamese",
			["zh_cn"] = "中文\u00A0(中国)",
			["zh_tw"] = "中文 (台灣)"
		};

		public void SetLanguagePack(IDevice device, IDeviceIO io, string locale)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}
			if (io == null)
			{
				throw new ArgumentNullException("io");
			}
			if (string.IsNullOrWhiteSpace(locale))
			{
				throw new ArgumentException("locale can not be empty");
			}
			// Only the primary locale is set; no secondary locales are carried over from the
			// existing file.
			Locales locales = new Locales(locale, null);
			Write(device, io, locales);
		}

		public void AddLanguagePack(IDevice device, IDeviceIO io, string locale)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}
			if (io == null)
			{
				throw new ArgumentNullException("io");
			}
			if (string.IsNullOrWhiteSpace(locale))
			{
				throw new ArgumentException("locale can not be empty");
			}
			Locales languagePacks = GetLanguagePacks(device, io);
			// Existing secondaries are copied and the new locale appended without a duplicate
			// check, so adding "fr" twice lists it twice; the current primary, possibly null, is
			// kept.
			List<string> list = (languagePacks.SecondaryLocales ?? new List<string>()).ToList();
			list.Add(locale);
			Locales locales = new Locales(languagePacks.PrimaryLocale, list);
			Write(device, io, locales);
		}

		public Locales GetLanguagePacks(IDevice device, IDeviceIO io)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}
			if (io == null)
			{
				throw new ArgumentNullException("io");
			}
			string languagePackFileLocation = GetLanguagePackFileLocation(device, io);
			// No file in either candidate location yields an empty Locales.
			if (languagePackFileLocation == null)
			{
				return new Locales();
			}
			if (!io.FileExistsInternal(device.MountPoint, languagePackFileLocation))
			{
				return new Locales();
			}
			string content = null;
			try
			{
				using (StreamReader streamReader = new StreamReader(io.ReadFileInternal(device.MountPoint, languagePackFileLocation, null)))
				{
					content = streamReader.ReadToEnd();
				}
			}
			catch (IOException)
			{
				// An unreadable file is deleted; content stays null and an empty Locales is
				// returned.
				Logger.Warn("Failed to read language pack file at " + languagePackFileLocation + ". Deleting...");
				try
				{
					io.DeleteFileInternal(device.MountPoint, languagePackFileLocation);
				}
				catch (IOException)
				{
					Logger.Warn("Failed to delete language pack file at " + languagePackFileLocation + ".");
				}
			}
			if (string.IsNullOrWhiteSpace(content))
			{
				return new Locales();
			}
			string primaryLocale = null;
			string[] parts;
			List<string> secondaryLocales;
			// Example: "en:fr,,de" gives primary "en" and secondaries fr and de, with empty
			// entries dropped; only the text between the first and second colon is read as
			// secondaries.
			if (content.Contains(':'))
			{
				string[] array = content.Split(':');
				primaryLocale = array[0];
				parts = array[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				secondaryLocales = parts.ToList();
			}
			else
			{
				// Without a colon the primary stays null and every comma-separated piece, empty
				// ones included, becomes a secondary: "fr,de" gives fr and de.
				parts = content.Split(',');
				secondaryLocales = parts.ToList();
			}
			return new Locales(primaryLocale, secondaryLocales);
		}

		public void ClearLanguagePacks(IDevice device, IDeviceIO io)
		{
			// Deletes only the copy GetLanguagePackFileLocation finds, so when both locations hold
			// a file, the one beside the GetPromFiles entry goes first.
			string languagePackFileLocation = GetLanguagePackFileLocation(device, io);
			if (io.FileExistsInternal(device.MountPoint, languagePackFileLocation))
			{
				io.DeleteFileInternal(device.MountPoint, languagePackFileLocation);
			}
		}

		public string NormalizeLocale(string fullLocale)
		{
			if (fullLocale == null)
			{
				return null;
			}
			// Example: "en-US" becomes "en_US", misses the table as "en_us", then falls back to
			// its first two letters "en", which matches. "pt-BR" matches "pt_br" directly and
			// returns "pt_BR", keeping the caller's casing.
			fullLocale = fullLocale.Replace('-', '_');
			if (FriendlyNames.ContainsKey(fullLocale.ToLowerInvariant()))
			{
				return fullLocale;
			}
			// A code whose third character is not an underscore, such as "fil_PH", gets no
			// two-letter fallback and returns null.
			if (fullLocale.Length > 2 && fullLocale[2] == '_')
			{
				fullLocale = fullLocale.Substring(0, 2);
				if (FriendlyNames.ContainsKey(fullLocale.ToLowerInvariant()))
				{
					return fullLocale;
				}
			}
			return null;
		}

		public string GetFriendlyLocale(string value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			// Unknown codes are returned unchanged, so callers always get something to display.
			if (FriendlyNames.TryGetValue(value.ToLowerInvariant(), out string friendlyName))
			{
				return friendlyName;
			}
			return value;
		}

		private void Write(IDevice device, IDeviceIO deviceIO, Locales locales)
		{
			string path;
			// Unlike reading, the folder is chosen by whether the first GetPromFiles entry has a
			// path, not by where a file already exists.
			DeviceUpdateFile deviceUpdateFile = device.GetPromFiles().FirstOrDefault();
			if (deviceUpdateFile != null && !string.IsNullOrWhiteSpace(deviceUpdateFile.FilePath))
			{
				path = Path.Combine(deviceUpdateFile.FilePath, LanguagePackFileName);
			}
			else
			{
				path = Path.Combine(DefaultLanguagePackPath, LanguagePackFileName);
			}
			try
			{
				if (deviceIO.FileExistsInternal(device.MountPoint, path))
				{
					deviceIO.DeleteFileInternal(device.MountPoint, path);
				}
			}
			catch (IOException e)
			{
				// A failed delete is only logged; the transfer below still runs.
				Logger.Info(e, "Failed to delete existing file at path " + path + ".");
			}
			// A null primary is written as nothing before the colon, which GetLanguagePacks reads
			// back as an empty-string primary.
			TransferObject transferObject = TransferObject.CreateDataTransferObject($"{locales.PrimaryLocale}:{string.Join(",", locales.SecondaryLocales)}", path, StorageLocation.Internal);
			deviceIO.TransferFile(device.MountPoint, transferObject, null);
		}

		private string GetLanguagePackFileLocation(IDevice device, IDeviceIO io)
		{
			string location = null;
			// The path beside the first GetPromFiles entry wins when a file exists there;
			// otherwise the default .system path is used if a file exists there, and null means
			// neither holds one.
			DeviceUpdateFile deviceUpdateFile = device.GetPromFiles().FirstOrDefault();
			if (deviceUpdateFile != null && !string.IsNullOrWhiteSpace(deviceUpdateFile.FilePath))
			{
				string promPath = Path.Combine(deviceUpdateFile.FilePath, LanguagePackFileName);
				if (io.FileExistsInternal(device.MountPoint, promPath))
				{
					location = promPath;
				}
			}
			string defaultPath = Path.Combine(DefaultLanguagePackPath, LanguagePackFileName);
			if (location == null && io.FileExistsInternal(device.MountPoint, defaultPath))
			{
				location = defaultPath;
			}
			return location;
		}
	}
}

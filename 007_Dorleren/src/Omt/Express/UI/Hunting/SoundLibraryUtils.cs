using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Express.UI.Hunting
{
    /// <summary>
    /// The sound library: the maker's sounds that the device's software updates offer, and the
    /// custom sounds the user imported, kept in a file beside the program's other user data.
    /// </summary>
    public static class SoundLibraryUtils
    {
        public static readonly string CustomSoundsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorleren", "CustomSounds.xml");

        /// <summary>
        /// The maker's sounds first (played from their download location, identified by part
        /// number), then the custom sounds whose files still exist.
        /// </summary>
        public static Task<List<AvailableSoundItemViewModel>> LoadSoundsAsync(ISerializationHelper serializationHelper, IList<ISoftwareUpdate> huntingAudioSoftwareUpdates)
        {
            return Task.Run(() =>
            {
                var sounds = huntingAudioSoftwareUpdates
                    .Where(u => u.Downloadable?.DownloadHosts?.ForegroundHosts?.Any() == true)
                    .Select(u => new AvailableSoundItemViewModel(
                        false,
                        u.PartNumber,
                        new Uri(u.Downloadable.DownloadHosts.ForegroundHosts.First(), u.Downloadable.DeliverablePathAndQuery).ToString(),
                        u.DisplayName))
                    .ToList();

                if (serializationHelper.TryDeserialize(CustomSoundsPath, out List<CustomAudioFile> customSounds) && customSounds != null)
                {
                    sounds.AddRange(customSounds
                        .Where(c => File.Exists(c.FilePath))
                        .Select(c => new AvailableSoundItemViewModel(true, c.FilePath, c.FilePath, c.FriendlyName)));
                }

                return sounds;
            });
        }

        /// <summary>
        /// Writes the custom sounds that are not marked deleted.
        /// </summary>
        public static void SaveCustomSounds(ISerializationHelper serializationHelper, IEnumerable<AvailableSoundItemViewModel> sounds)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CustomSoundsPath));
            var customSounds = sounds
                .Where(s => s.IsCustom && !s.IsDeleted)
                .Select(s => new CustomAudioFile(s.FilePath, s.FriendlyName))
                .ToList();
            serializationHelper.Serialize(customSounds, CustomSoundsPath);
        }
    }
}

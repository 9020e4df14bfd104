/*
 * Lists what each hunting audio slot on a connected device holds. RunAsync waits for the
 * operation's resource and fetches the device. ReadConfigAsync then reads the JSON slot
 * configuration through a nested read-file operation and turns each entry into an AudioFile, or
 * into the tone when that slot's file is absent. CreateAudioFile fills slots 1 to 3 that the
 * configuration did not cover, and the result is sorted by slot. GetAudioPath and
 * GetAudioDirectory derive every device path from the device's HuntingAudio data type that accepts
 * input to the unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Progress;
using NLog;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Json;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Hunting
{
    public class EnumerateAudioOperation : OperationBase<EnumerateAudioResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static readonly string TonePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "006-D6124-16_01.wav");
                
        private readonly IDetailedDevice m_device;
        private readonly Func<ReadFileOperationRequest, IOperation<ReadFileResponse>> m_readFileFactory;
        private readonly IDeviceIO m_io;
        private readonly IReadOnlyList<ISoftwareUpdate> m_softwares;
        /// <summary>
        /// Name given to tone entries; it falls back to "Tone" when the request leaves it null.
        /// </summary>
        private readonly string m_defaultFriendlyName;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;

        public EnumerateAudioOperation(EnumerateAudioOperationRequest request, IDeviceService deviceService, IDeviceIO io, Func<ReadFileOperationRequest, IOperation<ReadFileResponse>> readFileFactory)
            : base(request, deviceService, OperationType.EnumerateHuntingAudio)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (io == null)
            {
                throw new ArgumentNullException("io");
            }

            if (readFileFactory == null)
            {
                throw new ArgumentNullException("readFileFactory");
            }
            
            m_device = request.Device;
            m_io = io;
            m_softwares = request.Softwares;
            m_defaultFriendlyName = request.DefaultFriendlyName ?? "Tone";
            m_progress = request.Progress;
            m_status = new OperationStatus(Token, Token.Type, Token.Type.ToString(), null, false);
            m_readFileFactory = readFileFactory;
        }

        protected override async Task<EnumerateAudioResponse> RunAsync(CancellationToken cancelToken)
        {
            Task acquireTask = WhenAcquiredAsync();
            // The waiting phase is reported only when acquisition has not already finished, so a
            // resource granted at once goes straight to Copying.
            if (!acquireTask.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquireTask;

            IDevice device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                throw new IOException("The device is not connected. EnumerateAudioOperation requires device connection");
            }
            
            string configFile = Path.Combine(GetAudioDirectory(), HuntingService.ConfigFileName);
            Logger.Info("Reading from file at " + configFile + " on device " + Token.ClientId);

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

            List<AudioFile> files = new List<AudioFile>();
            // Stays true when the configuration is missing or reads cleanly, so unfilled slots
            // still look up display names from software updates; it is set false only when reading
            // or parsing failed.
            bool resolveFriendlyNames = true;
            try
            {
                // We're going to read from the device but if we don't get any results from the device we'll proactively enumerate the slots
                files = await ReadConfigAsync(device, configFile, cancelToken);
            }
            catch (Exception ex)
            {
                // The exception is ok, we'll default to just showing the tone file names
                Logger.Info(ex, "Failed to deserialize hunting audio configuration file. Falling to basic friendly names...");
                // On failure files is still the empty list it started as, so all three slots go
                // through CreateAudioFile and use plain file names. A JSON entry with a blank
                // Identifier also ends up here: the serializer skips HuntingAudioEntry's
                // constructor, and the AudioFile constructor then throws.
                resolveFriendlyNames = false;
            }

            // Read audio files from the audio directory
            IEnumerable<AudioFile> toneFiles = new List<int> { 1, 2, 3 }  // Three slots
                .Except(files.Select(x => x.SlotNumber))                 // that haven't been accounted for
                .Select(slot => CreateAudioFile(device, slot, resolveFriendlyNames));              // and create a tone for each one
            // Except drops slots the configuration already produced. For example, entries for slot
            // 2 alone yield new entries for slots 1 and 3, while a configured slot outside 1 to 3
            // stays as read.
            files.AddRange(toneFiles);

            return new EnumerateAudioResponse(files.OrderBy(x => x.SlotNumber));
        }

        private async Task<List<AudioFile>> ReadConfigAsync(IDevice device, string configFile, CancellationToken cancelToken)
        {
            // A missing configuration is not an error. The empty list lets RunAsync build all
            // three slots itself, with names still resolved.
            if (!m_io.FileExistsInternal(device.MountPoint, configFile))
            {
                Logger.Info("Hunting audio configuration file does not exist. Falling back to defaults.");
                return new List<AudioFile>();
            }

            List<AudioFile> files = new List<AudioFile>();

            ReadFileOperationRequest readRequest = new ReadFileOperationRequest(m_device, configFile, null);
            IOperation<ReadFileResponse> readOperation = m_readFileFactory(readRequest);
            
            // The nested read is marked as having its resource before it starts, since this
            // operation has already awaited its own acquisition.
            readOperation.ResourceAcquired();
            byte[] data = (await readOperation.StartAsync(cancelToken)).Data;

            // There could be nothing on the device, no error just return an empty list
            if (data != null)
            {
                List<HuntingAudioEntry> entries;
                using (MemoryStream stream = new MemoryStream(data))
                {
                    DataContractJsonSerializer s = new DataContractJsonSerializer(typeof(List<HuntingAudioEntry>));
                    entries = (List<HuntingAudioEntry>)s.ReadObject(stream);
                }

                // The device only supports three slots right now, but keep this generic enough to support more
                foreach (HuntingAudioEntry entry in entries)
                {
                    string path = GetAudioPath(entry.SlotNumber);

                    // Create a tone file for all entries that can't be populated
                    if (!m_io.FileExistsInternal(device.MountPoint, path))
                    {
                        // A configured entry is kept only if its slot file exists on the device;
                        // otherwise the slot reports the built-in tone with the default name.
                        files.Add(CreateTone(entry.SlotNumber));
                    }
                    else
                    {
                        // Configured files are not marked embedded and carry the derived device
                        // path; a blank FriendlyName falls back to the identifier inside
                        // AudioFile.
                        files.Add(new AudioFile(entry.Identifier, entry.FriendlyName, entry.SlotNumber, false, path));
                    }
                }
            }

            return files;
        }

        private AudioFile CreateTone(int slotNumber)
        {
            return new AudioFile(AudioFile.Tone, m_defaultFriendlyName, slotNumber, true, null);
        }

        private AudioFile CreateAudioFile(IMountable mountable, int slot, bool resolveFriendlyName)
        {
            string relativePath = GetAudioPath(slot);
            string defaultName = Path.GetFileName(relativePath);
            // Same existence check as for configured entries: no file in the slot means the tone.
            if (!m_io.FileExistsInternal(mountable.MountPoint, relativePath))
            {
                return CreateTone(slot);
            }

            if (!resolveFriendlyName)
            {
                // Without name resolution, the slot number becomes the identifier and the file
                // name, such as "2.wav", becomes the friendly name.
                string id = slot.ToString(System.Globalization.CultureInfo.InvariantCulture);
                return new AudioFile(id, defaultName, slot, false, relativePath);
            }

            // Use the display name from the software update, if one is available
            IEnumerable<DeviceUpdateFile> updateFiles = m_device.UpdateFiles.SelectMany(x => x);
            // Update files are flattened across all groups and matched by exact string equality of
            // their full path against the slot path.
            DeviceUpdateFile updateFile = updateFiles.FirstOrDefault(x => x.BuildFullPath() == relativePath);

            // Bail if there's no update file
            if (updateFile == null)
            {
                string id = slot.ToString(System.Globalization.CultureInfo.InvariantCulture);
                return new AudioFile(id, defaultName, slot, false, relativePath);
            }
            
            string friendlyName = defaultName;
            // A matching software update with a non-blank DisplayName replaces the file name;
            // otherwise the file name stays.
            ISoftwareUpdate update = m_softwares.FirstOrDefault(x => x.PartNumber == updateFile.PartNumber);
            if (update != null && !string.IsNullOrWhiteSpace(update.DisplayName))
            {
                friendlyName = update.DisplayName;
            }

            return new AudioFile(slot.ToString(System.Globalization.CultureInfo.InvariantCulture), friendlyName, slot, false, relativePath);
        }

        private string GetAudioPath(int slot)
        {
            string filename = slot.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string dir = GetAudioDirectory();
            dir = Path.Combine(dir, filename);

            DeviceDataType dataType = GetHuntingAudioDataType();
            // With FilePath "Audio", slot 2 and FileExtension "wav", the path is "Audio" plus
            // separator plus "2", which becomes "2.wav" in that directory; with a blank extension
            // the name stays "2".
            dir = string.IsNullOrWhiteSpace(dataType.FileExtension) ? dir : Path.ChangeExtension(dir, dataType.FileExtension);

            return dir;
        }

        private string GetAudioDirectory()
        {
            // A null FilePath becomes an empty directory, so each path is then just the slot file
            // name.
            return GetHuntingAudioDataType().FilePath ?? string.Empty;
        }

        private DeviceDataType GetHuntingAudioDataType()
        {
            // Uses the first HuntingAudio data type whose transfer direction includes InputToUnit;
            // this lookup runs again for each path built.
            DeviceDataType type = m_device.DataTypes["HuntingAudio"].FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.InputToUnit));
            if (type == null)
            {
                throw new Exception("device does not support hunting audio");
            }

            return type;
        }
    }
}

/*
 * Writes one hunting audio file into a numbered slot on a device and rewrites the device's audio
 * config file to list it. RunAsync waits for the operation's resource, then reads the existing
 * audio entries through a child EnumerateAudioOperation. It builds a WriteFilesRequest from either
 * a local file or a download, checks size limits, replaces or adds the slot's entry and serializes
 * the non-embedded entries as JSON. A single child WriteFilesOperation writes both the audio and
 * the config file, and the response carries the new entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Progress;
using NLog;

namespace Dorleren.Omt.Service.Hunting
{
    public class WriteAudioOperation : OperationBase<WriteAudioResponse>
    {
        #region Properties
       
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDetailedDevice m_device;
        private readonly string m_identifier;
        private readonly string m_friendlyName;
        private readonly Func<WriteFilesOperationRequest, WriteFilesOperation> m_writeFilesFactory;
        private readonly Func<EnumerateAudioOperationRequest, EnumerateAudioOperation> m_enumerateAudioFactory;
        private readonly int m_slotNumber;
        private readonly string m_computerPath;
        /// <summary>
        /// Only one of m_computerPath and m_sourceDownload is in use, as the constructor requires.
        /// </summary>
        private readonly IDownloadable m_sourceDownload;
        private readonly IReadOnlyList<Update.Software.ISoftwareUpdate> m_software;
        private readonly string m_defaultFriendlyName;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly OperationStatus m_status;
        private readonly IDeviceIO m_deviceIo;
       

        #endregion Properties

        #region Construction

        public WriteAudioOperation(WriteAudioOperationRequest request, IDeviceService deviceService, IDeviceIO deviceIo, Func<WriteFilesOperationRequest, WriteFilesOperation> writeFilesFactory, Func<EnumerateAudioOperationRequest, EnumerateAudioOperation> enumerateAudioFactory) : base(request, deviceService, OperationType.WriteHuntingAudio)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The XOR accepts exactly one source: a non-empty ComputerPath with a null
            // SourceDownload, or an empty path with a download. Having both or neither throws.
            if (!(string.IsNullOrEmpty(request.ComputerPath) ^ request.SourceDownload == null))
            {
                throw new ArgumentException("Either the request.ComputerPath XOR the request.SourceUrl must be populated.");
            }

            if (writeFilesFactory == null)
            {
                throw new ArgumentNullException(nameof(writeFilesFactory));
            }

            if (enumerateAudioFactory == null)
            {
                throw new ArgumentNullException("readFileFactory");
            }

            if (deviceIo == null)
            {
                throw new ArgumentNullException(nameof(deviceIo));
            }

            m_device = request.Device;
            m_identifier = request.Identifier;
            m_friendlyName = request.FriendlyName;
            m_slotNumber = request.SlotNumber;
            m_computerPath = request.ComputerPath;
            m_sourceDownload = request.SourceDownload;
            m_software = request.Software;
            m_defaultFriendlyName = request.DefaultFriendlyName;
            m_progress = request.Progress;
            // This one status object is reused for every phase report, so all reports carry the
            // same token and type.
            m_status = new OperationStatus(Token, Token.Type, Token.Type.ToString());
            m_writeFilesFactory = writeFilesFactory;
            m_enumerateAudioFactory = enumerateAudioFactory;
            m_deviceIo = deviceIo;
        }

        #endregion Construction

        protected override async Task<WriteAudioResponse> RunAsync(CancellationToken cancelToken)
        {
            // The wait is started before it is awaited, so WaitingForResource is reported only
            // when the resource is not yet available.
            var writeTask = WhenAcquiredAsync();
            if (!writeTask.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await writeTask;
            // The config file sits in the same directory as the audio files. Building this path
            // throws if the device has no HuntingAudio data type with output direction.
            var configFile = Path.Combine(GetAudioDirectory(), HuntingService.ConfigFileName); 
            Logger.Info("Reading from file at " + configFile + " on device " + Token.ClientId);

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

            // First download the current names file
          
            var readRequest = new EnumerateAudioOperationRequest(m_device, m_software.ToList(), m_defaultFriendlyName, m_progress);
            var readOperation = m_enumerateAudioFactory(readRequest);
            // The child is marked as having its resource before it starts, since this operation
            // has already passed WhenAcquiredAsync.
            readOperation.ResourceAcquired();
            var readResponse = await readOperation.StartAsync(cancelToken);
            // The entries are copied into a local list so the slot entry can be replaced or
            // appended below.
            var audioFiles= readResponse.Files.ToList();
            var writeRequest = new WriteFilesRequest()
            {
                Device = m_device,
                DownloadDestinations = new List<DownloadDestination>(),
                DataDestinations = new List<DataDestination>()
            };

            // The path combines the audio directory with the slot number and the data type's
            // extension, for example "3.mp3" for slot 3. Writing a slot again therefore targets
            // the same file.
            string audioFilePath = CreateAudioFilePath();
            long fileSize;
            if (!string.IsNullOrEmpty(m_computerPath))
            {
                // If there is a MP3 on the computer, use it as a destination
                if (File.Exists(m_computerPath))
                {
                    // The local file is queued to be copied to internal storage at the slot path.
                    writeRequest.DataDestinations.Add(DataDestination.CreateFromFile(m_computerPath, audioFilePath, StorageLocation.Internal));
                    var fileInfo = new FileInfo(m_computerPath);
                    fileSize = fileInfo.Length;
                }
                else
                {
                    var message = $"No audio file was found at path {m_computerPath}.";
                    Logger.Warn(message);
                    // A missing local file aborts the operation before anything is written to the
                    // device.
                    throw new IOException(message);
                }
            }
            else
            {
                // If not, download one and use it as a destination
                writeRequest.DownloadDestinations.Add(new DownloadDestination(m_sourceDownload, StorageLocation.Internal, audioFilePath));

                var size = m_sourceDownload.Size;
                // A null download size becomes 0, which passes both size checks below.
                fileSize = size.GetValueOrDefault();
            }

            // This is the net growth on the device. It is set only when the slot file already
            // exists, as the new size minus the old one; for example, 5 MB replacing 3 MB needs 2
            // MB. Otherwise it stays 0.
            long additionalSize = 0;

            if (m_deviceIo.FileExistsInternal(m_device.MountPoint, audioFilePath))
            {
                additionalSize = fileSize - m_deviceIo.FileSizeInternal(m_device.MountPoint, audioFilePath);
            }               

            // A null device means it is not connected, and the operation aborts before writing.
            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
                throw new IOException("The device is not connected. WriteAudioOperation requires device connection");

            var freeInternalSpace = m_deviceIo.FreeInternalSpace(device.MountPoint);

            var maxFileSize = GetMaxFileSize();

            // The file is rejected if it exceeds the per-file cap, which applies only when the cap
            // is above 0, or if its net growth exceeds the free internal space.
            if ((maxFileSize > 0 && fileSize > maxFileSize) || additionalSize > freeInternalSpace)
            {
                const string message = "Hunting audio file exceeds the device size limit.";
                throw new NotEnoughSpaceException(message);
            }


            var huntingAudioEntry = new AudioFile(m_identifier, m_friendlyName, m_slotNumber, false, audioFilePath);

            // Entries are matched by slot number alone. The first match is replaced in place,
            // keeping list order; with no match, the new entry is appended.
            var matchingAudioEntry = audioFiles.FirstOrDefault(x => x.SlotNumber == m_slotNumber);
            
            if (matchingAudioEntry == null)
            {
              audioFiles.Add(huntingAudioEntry);
            }
            else
            {
                audioFiles[audioFiles.IndexOf(matchingAudioEntry)] = huntingAudioEntry;
            }

            byte[] contents;
            using (var stream = new MemoryStream())
            {
                // EmitTypeInformation.Never keeps type hints out of the JSON, so the file holds
                // plain objects.
                var settings = new DataContractJsonSerializerSettings { EmitTypeInformation = System.Runtime.Serialization.EmitTypeInformation.Never };
                var serializer = new DataContractJsonSerializer(typeof(List<HuntingAudioEntry>), settings);

                // Embedded entries are left out, and each entry is reduced to its identifier,
                // friendly name and slot number; the file path is not written.
                serializer.WriteObject(stream,
                    audioFiles
                    .Where(x => !x.IsEmbedded)
                    .Select(y => new HuntingAudioEntry(y.Identifier, y.FriendlyName, y.SlotNumber))
                    .ToList());
                contents = stream.ToArray();
            }
           
            // The config bytes join the same request as the audio, so one write operation sends
            // both files.
            writeRequest.DataDestinations.Add(DataDestination.CreateFromByteArray(contents, configFile, StorageLocation.Internal));
            var request = new WriteFilesOperationRequest(writeRequest);

            var writeOperation = m_writeFilesFactory(request);
            writeOperation.ResourceAcquired();
            await writeOperation.StartAsync(cancelToken);

            return new WriteAudioResponse(huntingAudioEntry);
        }

        private string GetAudioDirectory()
        {
            // A null FilePath becomes the empty string, so Path.Combine then yields just the file
            // name.
            return GetHuntingAudioDataType().FilePath ?? string.Empty;
        }

        private DeviceDataType GetHuntingAudioDataType()
        {
          
            // The first HuntingAudio data type whose TransferDirection flags include
            // OutputFromUnit is used; if there is none, the next line throws.
            var audioDataType = m_device.DataTypes["HuntingAudio"]
                .FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.OutputFromUnit));

            if (audioDataType == null)
                throw new Exception("device does not support hunting audio");

            return audioDataType;
        }

        private string CreateAudioFilePath()
        {
          
            var huntingAudioDataType = GetHuntingAudioDataType();

            var fileName = $"{m_slotNumber}.{huntingAudioDataType.FileExtension}";
            var hunterVoicePath = Path.Combine(GetAudioDirectory(), fileName);

            return hunterVoicePath;
        }

        private long GetMaxFileSize()
        {
            var dataType = GetHuntingAudioDataType();
            var totalSpaceAllotted = dataType.AllottedSpace().GetValueOrDefault();
            // The per-file cap is the total allotted space split evenly over the maximum file
            // count. For example, 10,000,000 bytes over 5 files gives 2,000,000. No allotment
            // gives 0, which disables the cap, and a missing count divides by 1.
            var unitCount = dataType.MaxFileCount().GetValueOrDefault(1);
            return totalSpaceAllotted / unitCount;

        }
    }
}

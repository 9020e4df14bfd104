/*
 * Computes, on a thread-pool task, what a Gemini map update would delete and free on a mass
 * storage volume. ProjectAsync validates its inputs and builds a part-number-to-size map from the
 * incoming files, the parts they replace and the update's explicit removals. It resolves each part
 * through the device's update file records into device paths and names, summing a device-side
 * size. It then probes those paths, plus the incoming files' destination paths, under the volume
 * root for existing files and their gma, unl and chk sidecars. The results and the volume's space
 * and read-only state fill a projection whose properties only ProjectAsync sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update.Map.Gemini;
using Networking.Omt.Dto.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class GeminiProjection : IGeminiProjection
    {
        /// <summary>
        /// The volume root passed to ProjectAsync, unchanged.
        /// </summary>
        public string TransportVolume { get; private set; }

        /// <summary>
        /// Zero when the file utility reports no value, because ProjectAsync applies
        /// GetValueOrDefault.
        /// </summary>
        public long TransportVolumeFreeSpace { get; private set; }

        public long TransportVolumeCapacity { get; private set; }

        /// <summary>
        /// Taken from the file utility's read-only check on the volume root.
        /// </summary>
        public bool IsTransportLocked { get; private set; }

        /// <summary>
        /// Full paths under the volume, including sidecar files found next to each primary file.
        /// </summary>
        public IEnumerable<string> RemovableFilesOnTransportVolume
                                                                 {
                                                                     get;
                                                                     private set;
                                                                 }

        /// <summary>
        /// Sum of the primary files' sizes only; sidecar files are listed for removal but never
        /// added here.
        /// </summary>
        public long SizeOfRemovableFilesOnTransportVolume
                                                         {
                                                             get;
                                                             private set;
                                                         }

        /// <summary>
        /// Adds a part's size once per device record that yields a path or name, so a part with two
        /// such records counts twice.
        /// </summary>
        public long SizeOfRemovableFilesOnDeviceVolume
                                                        {
                                                            get;
                                                            private set;
                                                        }

        /// <summary>
        /// Mixes full device paths and bare file names, neither prefixed with the volume root.
        /// </summary>
        public IEnumerable<string> ScriptDeleteFiles
                                                    {
                                                        get;
                                                        private set;
                                                    }

        public static async Task<GeminiProjection> ProjectAsync(IUpdateGeminiMapRequest request, IEnumerable<UpdateGeminiMapOperation.GeminiMapFile> files, IFileUtil fileUtil, string volume)
        {
            return await Task.Run(
                                  delegate
                                      {
                                          // Every check runs inside the task, so invalid input
                                          // surfaces as an exception when the returned task is
                                          // awaited.
                                          if (request == null)
                                              throw new ArgumentNullException("request");
                                          if (request.Device == null)
                                              throw new ArgumentException("Must have an associated device");
                                          // A null MapUpdate, null Sections or an empty Sections
                                          // collection all fail this check.
                                          if (request.MapUpdate?.Sections?.Any() != true)
                                              throw new ArgumentException("Must have at least one map section");
                                          if (files == null)
                                              throw new ArgumentNullException("files");
                                          if (fileUtil == null)
                                              throw new ArgumentNullException("fileUtil");
                                          if (string.IsNullOrWhiteSpace(volume))
                                              throw new ArgumentException("Device must be a mass storage device");

                                          // ToDictionary throws on a duplicate PartNumber among
                                          // the files; a missing download size counts as 0.
                                          var partNumbersToRemove = files.ToDictionary(x => x.PartNumber, x => x.Downloadable.Size.GetValueOrDefault());

                                          foreach (var partToReplace in files.SelectMany(x => x.PartNumbersToReplace))
                                          {
                                              // Only absent keys are added, so an incoming file's
                                              // own size wins over a replacement entry, and the
                                              // first replacement listed for a part wins over
                                              // later ones.
                                              if (!partNumbersToRemove.ContainsKey(partToReplace.Key))
                                                    partNumbersToRemove.Add(partToReplace.Key, partToReplace.Value);
                                          }

                                          foreach (var file in request.MapUpdate.FilesToRemove ?? new List<GeminiFileToRemove>())
                                          {
                                              if (!string.IsNullOrWhiteSpace(file.PartNumber))
                                              {
                                                  // Explicit removals overwrite any earlier size; for
                                                  // example part A sized 100 from the files but listed
                                                  // here with 80 ends up as 80. Blank part numbers are
                                                  // skipped.
                                                  partNumbersToRemove[file.PartNumber] = file.SizeInBytes;
                                              }
                                          }

                                          var relativeDeviceFilesToRemove = new HashSet<string>();
                                          var deviceFilesToRemove = new HashSet<string>();
                                          // Destination paths are seeded here, not into the
                                          // relative list, so any copy already on the volume is
                                          // counted in the transport size but never reaches the
                                          // delete script or the device size.
                                          deviceFilesToRemove.UnionWith(files.Select(x => x.DestinationPath));
                                          long sizeOfRemovableFilesOnDeviceVolume = 0;
                                          foreach (var partNumber in partNumbersToRemove)
                                          {
                                              foreach (var deviceFile in request.Device.UpdateFiles[partNumber.Key])
                                              {
                                                  // A record with a full path is probed on the volume
                                                  // and also scripted; one with only a file name has
                                                  // no path to probe, so it goes only to the script
                                                  // list.
                                                  var deviceFilePath = deviceFile?.BuildFullPath();
                                                  if (!string.IsNullOrWhiteSpace(deviceFilePath))
                                                  {
                                                      deviceFilesToRemove.Add(deviceFilePath);
                                                      relativeDeviceFilesToRemove.Add(deviceFilePath);
                                                      sizeOfRemovableFilesOnDeviceVolume += partNumber.Value;
                                                  }
                                                  else if (!string.IsNullOrWhiteSpace(deviceFile?.FileName))
                                                  {
                                                      relativeDeviceFilesToRemove.Add(deviceFile.FileName);
                                                      sizeOfRemovableFilesOnDeviceVolume += partNumber.Value;
                                                  }
                                              }
                                          }

                                          var volumeFilesToRemove = new HashSet<string>();
                                          long sizeOfRemovableFilesOnTransportVolume = 0;
                                          //find actual files
                                          foreach (var deviceFile in deviceFilesToRemove)
                                          {
                                              // Path.Combine returns deviceFile alone when it is
                                              // rooted, so rooted device paths are probed as they
                                              // stand rather than under the volume.
                                              var volumeFile = Path.Combine(volume, deviceFile);
                                              if (string.IsNullOrWhiteSpace(volumeFile)
                                                  || !fileUtil.FileExists(volumeFile))
                                                  continue;

                                              volumeFilesToRemove.Add(volumeFile);
                                              // Sets deduplicate paths, but this sum runs once per
                                              // distinct device path, so each existing primary
                                              // file is counted once.
                                              sizeOfRemovableFilesOnTransportVolume += fileUtil.Size(volumeFile);

                                              //remove sidecar files
                                              var gmaFile = Path.ChangeExtension(volumeFile, "gma");
                                              // ChangeExtension replaces only the last extension,
                                              // for example a.img under the volume becomes a.gma
                                              // beside it.
                                              if (fileUtil.FileExists(gmaFile))
                                                  volumeFilesToRemove.Add(gmaFile);

                                              var unlockFile = Path.ChangeExtension(volumeFile, "unl");

                                              if (fileUtil.FileExists(unlockFile))
                                                  volumeFilesToRemove.Add(unlockFile);

                                              var checkSumFile = Path.ChangeExtension(volumeFile, "chk");
                                              if (fileUtil.FileExists(checkSumFile))
                                                  volumeFilesToRemove.Add(checkSumFile);
                                          }

                                          // Free space and capacity fall back to 0 when unknown,
                                          // so callers cannot tell an unknown value from a full or
                                          // empty drive.
                                          return new GeminiProjection
                                                 {
                                                     TransportVolume = volume,
                                                     TransportVolumeFreeSpace = fileUtil.GetFreeDiskSpace(volume).GetValueOrDefault(),
                                                     TransportVolumeCapacity = fileUtil.GetDriveCapacity(volume).GetValueOrDefault(),
                                                     IsTransportLocked = fileUtil.IsReadOnly(volume),
                                                     RemovableFilesOnTransportVolume = volumeFilesToRemove,
                                                     SizeOfRemovableFilesOnTransportVolume = sizeOfRemovableFilesOnTransportVolume,
                                                     SizeOfRemovableFilesOnDeviceVolume = sizeOfRemovableFilesOnDeviceVolume,
                                                     ScriptDeleteFiles = relativeDeviceFilesToRemove
                                                 };
                                      });
        }
    }
}

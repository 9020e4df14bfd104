/*
 * Encodes bike-light settings into FIT settings files, one for each settings data type that both
 * appears in the supported-settings lookup and is accepted by the device as input. All work
 * happens in the constructor, which validates its arguments and fills a map from device file path
 * to encoded bytes that SettingsFiles exposes. Each file holds a file_id message followed by up to
 * three bike-light messages; those messages are built from the caller's settings alone, so every
 * file gets the same ones and only the file_id type and path differ per data type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DeviceManagement.Fit;
using Dynastream.Fit;
using File = Dynastream.Fit.File;
using Dorleren.Omt.Device.DataTypes;
using NLog;

namespace Dorleren.Omt.Service.Device.Settings
{
    // Inside the namespace, so that they win over the service's own FitSetting and FitValueType in Dorleren.Omt.Service.Device.
    using FitSetting = DeviceManagement.Fit.FitSetting;
    using FitValueType = DeviceManagement.Fit.FitValueType;

    public class FitSettingsGenerator
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDevice m_device;
        /// <summary>
        /// Keyed by the device-side file path; stays empty when no lookup key matches an input data
        /// type on the device.
        /// </summary>
        private readonly Dictionary<string, byte[]> m_settingsFiles;

        public Dictionary<string, byte[]> SettingsFiles => m_settingsFiles;

        public FitSettingsGenerator(IEnumerable<FitSetting> settings, IDevice device, ILookup<string, DeviceFitSetting> supportedSettings)
        {
            if (device == null) throw new ArgumentNullException("device");
            if (settings == null) throw new ArgumentNullException("settings");
            // An empty list is rejected, yet a list holding no bike-light settings still yields
            // files containing only file_id.
            if (!settings.Any()) throw new ArgumentException("Settings cannot be empty.");

            m_device = device;
            m_settingsFiles = new Dictionary<string, byte[]>();

            // Exceptions from generation, such as a non-Bool setting, escape the constructor, so
            // no partial result can be observed.
            GenerateFitSettingsFiles(settings, supportedSettings);
        }

        private void GenerateFitSettingsFiles(IEnumerable<FitSetting> settings, ILookup<string, DeviceFitSetting> supportedSettings)
        {
            foreach (var group in supportedSettings)
            {
                // Keys the device does not list are logged and skipped instead of failing the
                // whole run.
                if (!m_device.DataTypes.Contains(group.Key))
                {
                    Logger.Warn("Settings data type not supported: " + group.Key);
                    continue;
                }

                // The first data type for this key whose transfer direction includes InputToUnit
                // decides where the file goes.
                var dataType = m_device.DataTypes[group.Key].FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.InputToUnit));
                if (dataType == null)
                {
                    Logger.Warn("No input data type found for key: " + group.Key);
                    continue;
                }

                // Example: FileBase Settings with extension fit gives Settings.fit, and FilePath
                // Config turns that into Config and Settings.fit joined by the platform separator.
                var fileBase = Path.ChangeExtension(dataType.FileBase, dataType.FileExtension);
                var filePath = Path.Combine(dataType.FilePath, fileBase);

                // Only the key feeds the file_id; the bike-light messages are rebuilt from the
                // same settings on every pass.
                var fileIdMessage = CreateFileIdMessage(group.Key);
                var bikelightAutoSettingsMessage = CreateBikelightAutoSettingsMessage(settings);
                var bikelightButtonSettingsMessage = CreateBikelightButtonSettingsMessage(settings);
                var bikelightControllerAutoSettingsMessage = CreateBikelightControllerAutoSettingsMessage(settings);

                using (var memoryStream = new MemoryStream())
                {
                    var encoder = new Encode(memoryStream, ProtocolVersion.V10);

                    // Each message's definition is written right before it, since a FIT decoder
                    // needs the layout before it can read the data message.
                    encoder.Write(new MesgDefinition(fileIdMessage));
                    encoder.Write(fileIdMessage);

                    if (bikelightAutoSettingsMessage != null)
                    {
                        encoder.Write(new MesgDefinition(bikelightAutoSettingsMessage));
                        encoder.Write(bikelightAutoSettingsMessage);
                    }

                    if (bikelightButtonSettingsMessage != null)
                    {
                        encoder.Write(new MesgDefinition(bikelightButtonSettingsMessage));
                        encoder.Write(bikelightButtonSettingsMessage);
                    }

                    if (bikelightControllerAutoSettingsMessage != null)
                    {
                        encoder.Write(new MesgDefinition(bikelightControllerAutoSettingsMessage));
                        encoder.Write(bikelightControllerAutoSettingsMessage);
                    }

                    // Close completes the header's data size and appends the CRC, so the bytes
                    // must be taken after it.
                    encoder.Close();

                    // Add throws if two data types resolve to the same path.
                    m_settingsFiles.Add(filePath, memoryStream.ToArray());
                }
            }
        }

        private FileIdMesg CreateFileIdMessage(string fitType)
        {
            // Example: FIT_TYPE_2 captures 2 and parses to the File value 2; a key without the
            // pattern leaves an empty capture, parsing fails and MfgRangeMin is used.
            if (!Enum.TryParse(Regex.Match(fitType, "FIT_TYPE_([0-9]+)").Groups[1].Value, out File parsedFileType))
            {
                parsedFileType = File.MfgRangeMin;
            }

            var fileIdMesg = new FileIdMesg();

            // The file_id identifies the target unit by its unit id, manufacturer and device type.
            fileIdMesg.SetSerialNumber(m_device.UnitID);
            fileIdMesg.SetManufacturer(m_device.ManufacturerID);
            fileIdMesg.SetProduct(m_device.DeviceType);
            fileIdMesg.SetType(parsedFileType);

            return fileIdMesg;
        }

        private BikelightAutoSettingsMesg CreateBikelightAutoSettingsMessage(IEnumerable<FitSetting> settings)
        {
            // FirstOrDefault means only the first setting of each type counts; later duplicates
            // are ignored.
            var deceleration = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightAutoDeceleration);
            var powerConservation = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightAutoPowerConservation);

            // Null tells the caller to leave this message out of the file.
            if (deceleration == null && powerConservation == null)
                return null;

            var bikelightAuto = new BikelightAutoSettingsMesg();
            // Fields with no matching setting stay unset in the message.
            if (deceleration != null)
                bikelightAuto.SetDeceleration(GetBoolValue(deceleration));
            if (powerConservation != null)
                bikelightAuto.SetPowerConservation(GetBoolValue(powerConservation));

            return bikelightAuto;
        }

        private BikelightButtonSettingsMesg CreateBikelightButtonSettingsMessage(IEnumerable<FitSetting> settings)
        {
            var overdrive = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightButtonOverdrive);
            var high = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightButtonHigh);
            var medium = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightButtonMedium);
            var low = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightButtonLow);
            var flashing = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightButtonFlashing);

            // The message is built only when at least one of the five button settings is present.
            if (overdrive == null && high == null && medium == null && low == null && flashing == null)
                return null;

            var bikelightButton = new BikelightButtonSettingsMesg();
            if (overdrive != null)
                bikelightButton.SetOverdrive(GetBoolValue(overdrive));
            if (high != null)
                bikelightButton.SetHigh(GetBoolValue(high));
            if (medium != null)
                bikelightButton.SetMedium(GetBoolValue(medium));
            if (low != null)
                bikelightButton.SetLow(GetBoolValue(low));
            if (flashing != null)
                bikelightButton.SetFlashing(GetBoolValue(flashing));

            return bikelightButton;
        }

        private BikelightControllerAutoSettingsMesg CreateBikelightControllerAutoSettingsMessage(IEnumerable<FitSetting> settings)
        {
            var onOff = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightControllerAutoOnOff);
            var lightIntensity = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightControllerAutoLightIntensity);
            var turnSignalCancellation = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightControllerAutoTurnSignalCancellation);
            var beamMode = settings.FirstOrDefault(x => x.Type == FitSettingType.BikelightControllerAutoBeamMode);

            // Same pattern for the controller: any of the four settings present creates the
            // message, and absent ones stay unset.
            if (onOff == null && lightIntensity == null && turnSignalCancellation == null && beamMode == null)
                return null;

            var bikelightControllerAuto = new BikelightControllerAutoSettingsMesg();
            if (onOff != null)
                bikelightControllerAuto.SetOnOff(GetBoolValue(onOff));
            if (lightIntensity != null)
                bikelightControllerAuto.SetLightIntensity(GetBoolValue(lightIntensity));
            if (turnSignalCancellation != null)
                bikelightControllerAuto.SetTurnSignalCancellation(GetBoolValue(turnSignalCancellation));
            if (beamMode != null)
                bikelightControllerAuto.SetBeamMode(GetBoolValue(beamMode));

            return bikelightControllerAuto;
        }

        /// <summary>
        /// Every bike-light field is written as a FIT Bool; any setting whose value type is not
        /// Bool aborts generation of all files.
        /// </summary>
        private Bool? GetBoolValue(FitSetting setting)
        {
            if (setting.ValueType != FitValueType.Bool)
            {
                throw new InvalidOperationException(
                    $"Setting {setting.Type}, value is an invalid type.");
            }

            // The cast unboxes Value, so a Value that is not a boxed bool throws even when
            // ValueType says Bool.
            return (bool)setting.Value ? Bool.True : Bool.False;
        }
    }
}

/*
 * Reads a FIT settings file, from a path or from a caller's stream, and turns its bike-light
 * messages into FitSetting entries exposed by Settings. The constructor checks its arguments,
 * takes the device's supported settings for the given FIT type, and parses at once. The decoder
 * feeds a message broadcaster, which raises a typed event per bike-light message; each handler
 * appends settings in file order, filtered to supported types unless includeUnsupported is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceManagement.Fit;
using Dynastream.Fit;
using Dorleren.Omt.Device.DataTypes;
using NLog;
using File = Dynastream.Fit.File;

namespace Dorleren.Omt.Service.Device.Settings
{
    // Inside the namespace, so that it wins over the service's own FitSetting in Dorleren.Omt.Service.Device.
    using FitSetting = DeviceManagement.Fit.FitSetting;

    public class FitSettingsParser
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// When true, every field of a bike-light message becomes a setting, whether or not the
        /// device lists its type.
        /// </summary>
        private readonly bool m_includeUnsupported;
        /// <summary>
        /// Only the settings for the constructor's fitType; their Type values are the filter each
        /// handler applies.
        /// </summary>
        private readonly IEnumerable<DeviceFitSetting> m_supportedSettings;
        private List<FitSetting> m_settings;

        /// <summary>
        /// Empty if the file held no bike-light messages; each entry carries a plain bool value.
        /// </summary>
        public IEnumerable<FitSetting> Settings => m_settings;

        public FitSettingsParser(string path, string fitType, ILookup<string, DeviceFitSetting> supportedSettings, bool includeUnsupported)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (string.IsNullOrWhiteSpace(fitType)) throw new ArgumentNullException("fitType");
            // The Contains check turns a missing type into an ArgumentException; the lookup
            // indexer itself would return an empty group.
            if (!supportedSettings.Contains(fitType)) throw new ArgumentException("The device has no settings for the specified type.");

            m_includeUnsupported = includeUnsupported;
            m_supportedSettings = supportedSettings[fitType];

            // The file is closed when parsing ends, whether it succeeds or throws.
            using (var stream = new FileStream(path, FileMode.Open))
            {
                ParseFitFile(stream);
            }
        }

        public FitSettingsParser(Stream stream, string fitType, ILookup<string, DeviceFitSetting> supportedSettings, bool includeUnsupported)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (string.IsNullOrWhiteSpace(fitType)) throw new ArgumentNullException("fitType");
            if (!supportedSettings.Contains(fitType)) throw new ArgumentException("The device has no settings for the specified type.");

            m_includeUnsupported = includeUnsupported;
            m_supportedSettings = supportedSettings[fitType];

            // The caller's stream is read but neither closed nor disposed here.
            ParseFitFile(stream);
        }

        private void ParseFitFile(Stream source)
        {
            m_settings = new List<FitSetting>();

            var decoder = new Decode();
            var broadcaster = new MesgBroadcaster();

            // These two subscriptions route every decoded definition and data message to the
            // broadcaster, which dispatches by message type.
            decoder.MesgEvent += broadcaster.OnMesg;
            decoder.MesgDefinitionEvent += broadcaster.OnMesgDefinition;

            try
            {
                // CheckIntegrity runs only when IsFIT accepts the stream; either test failing
                // raises IOException, which the FitException catch does not handle, so it leaves
                // the constructor without being logged here.
                if (decoder.IsFIT(source) && decoder.CheckIntegrity(source))
                {
                    // Handlers are attached only after validation, so a rejected file adds no
                    // settings.
                    broadcaster.BikelightAutoSettingsMesgEvent += OnBikelightAutoSettingsMesg;
                    broadcaster.BikelightButtonSettingsMesgEvent += OnBikelightButtonSettingsMesg;
                    broadcaster.BikelightControllerAutoSettingsMesgEvent += OnBikelightControllerAutoSettingsMesg;

                    decoder.Read(source);
                }
                else
                {
                    throw new IOException("Settings FIT integrity check failed.");
                }
            }
            catch (FitException e)
            {
                // Decoding errors are logged and rethrown, so the constructor still fails.
                Logger.Warn(e, "FitSettingsParser failed to parse fit file.");
                throw;
            }
        }

        private void OnBikelightAutoSettingsMesg(object sender, MesgEventArgs e)
        {
            var bikelightAuto = (BikelightAutoSettingsMesg)e.mesg;
            // Example: with only BikelightAutoDeceleration supported and includeUnsupported false,
            // this message adds one setting and drops power conservation.
            var supportedSettingTypes = m_supportedSettings.Select(x => x.Type).ToList();

            // Getters may return null for fields the file omits; the setting is still added, as false.
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightAutoDeceleration))
                m_settings.Add(CreateSetting(FitSettingType.BikelightAutoDeceleration, bikelightAuto.GetDeceleration()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightAutoPowerConservation))
                m_settings.Add(CreateSetting(FitSettingType.BikelightAutoPowerConservation, bikelightAuto.GetPowerConservation()));
        }

        private void OnBikelightButtonSettingsMesg(object sender, MesgEventArgs e)
        {
            var bikelightButton = (BikelightButtonSettingsMesg)e.mesg;
            // Rebuilt for each message; a file with two button messages adds each supported
            // setting twice, in file order.
            var supportedSettingTypes = m_supportedSettings.Select(x => x.Type).ToList();

            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightButtonOverdrive))
                m_settings.Add(CreateSetting(FitSettingType.BikelightButtonOverdrive, bikelightButton.GetOverdrive()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightButtonHigh))
                m_settings.Add(CreateSetting(FitSettingType.BikelightButtonHigh, bikelightButton.GetHigh()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightButtonMedium))
                m_settings.Add(CreateSetting(FitSettingType.BikelightButtonMedium, bikelightButton.GetMedium()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightButtonLow))
                m_settings.Add(CreateSetting(FitSettingType.BikelightButtonLow, bikelightButton.GetLow()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightButtonFlashing))
                m_settings.Add(CreateSetting(FitSettingType.BikelightButtonFlashing, bikelightButton.GetFlashing()));
        }

        private void OnBikelightControllerAutoSettingsMesg(object sender, MesgEventArgs e)
        {
            var bikelightControllerAuto = (BikelightControllerAutoSettingsMesg)e.mesg;
            // Same filter for the controller message: each of the four fields is added only if
            // supported or includeUnsupported is set.
            var supportedSettingTypes = m_supportedSettings.Select(x => x.Type).ToList();

            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightControllerAutoOnOff))
                m_settings.Add(CreateSetting(FitSettingType.BikelightControllerAutoOnOff, bikelightControllerAuto.GetOnOff()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightControllerAutoLightIntensity))
                m_settings.Add(CreateSetting(FitSettingType.BikelightControllerAutoLightIntensity, bikelightControllerAuto.GetLightIntensity()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightControllerAutoTurnSignalCancellation))
                m_settings.Add(CreateSetting(FitSettingType.BikelightControllerAutoTurnSignalCancellation, bikelightControllerAuto.GetTurnSignalCancellation()));
            if (m_includeUnsupported || supportedSettingTypes.Contains(FitSettingType.BikelightControllerAutoBeamMode))
                m_settings.Add(CreateSetting(FitSettingType.BikelightControllerAutoBeamMode, bikelightControllerAuto.GetBeamMode()));
        }
    

        /// <summary>A bike-light field as a Bool setting: true only when the file holds True.</summary>
        private static FitSetting CreateSetting(FitSettingType type, Bool? value) => new FitSetting(type, value == Bool.True);
    }
}

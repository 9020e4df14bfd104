/*
 * Builds the field layouts for a group of FIT message types, one static factory per type. Each
 * factory creates a new Mesg from a name and a global message number. It then registers that
 * message's fields in order and returns the new instance. Each field gets a number, a base-type
 * code, a scale, an offset, units, an accumulate flag and a profile type. The factories share no
 * state: the only local is per call, so calls can happen in any order and callers never share an
 * instance. Every message here ends with the same two fields, numbered 252 and 251.
 */
using System;

namespace Dynastream.Fit
{
    public static partial class Profile
    {
        /// <summary>
        /// Layout for message 256. It has two signed 16-bit fields with scale 1 and no units, so
        /// their decoded values equal the raw integers, followed by the two closing fields.
        /// </summary>
        static Mesg CreateVector3InterCalSampleMesg()
        {
            ushort fi;
            // The number passed here identifies this layout; the name is a label. No two factories
            // in this file use the same number (256 through 299), so a new factory needs an unused
            // one.
            Mesg Vector3InterCalSampleMesg = new Mesg("Vector3InterCalSample", 256); 
            fi = 0;
            // Arguments in order are name, field number, base-type code, scale, offset, units,
            // accumulate flag and profile type. The base-type code follows the value's width and
            // sign: every Sint16 field in this file uses 131 and every Uint16 field uses 132.
            Vector3InterCalSampleMesg.SetField(new Field("Accel", 0, 131, 1, 0, "", false, Profile.Type.Sint16));
            fi++;
            Vector3InterCalSampleMesg.SetField(new Field("Bridge", 1, 131, 1, 0, "", false, Profile.Type.Sint16));
            fi++;
            // Checksum takes number 252 and code 2, the same code the Uint8 fields use. Pad takes
            // 251 and code 13 with the Byte type, and both pairs repeat unchanged in every message
            // here.
            Vector3InterCalSampleMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            Vector3InterCalSampleMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return Vector3InterCalSampleMesg;  
        }
        /// <summary>
        /// Layout for message 257, a calibration record whose fields are mostly scaled fixed-point
        /// integers. Field number 6 is skipped between AdbMatrix and DbSlope, so field numbers are
        /// identifiers, not positions.
        /// </summary>
        static Mesg CreateVector3CalMesg()
        {
            ushort fi;
            Mesg Vector3CalMesg = new Mesg("Vector3Cal", 257); 
            fi = 0;
            // By FIT convention the decoded value is the stored integer divided by the scale,
            // minus the offset. With scale 16 and offset 0, a stored 800 decodes to 50.
            Vector3CalMesg.SetField(new Field("Force", 0, 134, 16, 0, "", false, Profile.Type.Uint32));
            fi++;
            Vector3CalMesg.SetField(new Field("Temperature", 1, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            // Code 0 goes with Bool and with named enumeration types such as Side throughout this
            // file, unlike the fixed-width integer codes.
            Vector3CalMesg.SetField(new Field("Handedness", 2, 0, 1, 0, "", false, Profile.Type.Side));
            fi++;
            Vector3CalMesg.SetField(new Field("StrainOffset", 3, 131, 1, 0, "", false, Profile.Type.Sint16));
            fi++;
            // Scale 16384 on a signed 16-bit value: a stored 8192 decodes to 0.5, and the raw
            // range -32768..32767 covers -2.0 up to just under 2.0.
            Vector3CalMesg.SetField(new Field("Align", 4, 131, 16384, 0, "", false, Profile.Type.Sint16));
            fi++;
            // Scale 32768 gives a range of -1.0 up to just under 1.0; for example, a stored -16384
            // decodes to -0.5.
            Vector3CalMesg.SetField(new Field("AdbMatrix", 5, 131, 32768, 0, "", false, Profile.Type.Sint16));
            fi++;
            // Unsigned 16-bit with scale 4096: a stored 6144 decodes to 1.5, and the top value
            // 65535 decodes to just under 16.0.
            Vector3CalMesg.SetField(new Field("DbSlope", 7, 132, 4096, 0, "", false, Profile.Type.Uint16));
            fi++;
            Vector3CalMesg.SetField(new Field("DbOffset", 8, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            Vector3CalMesg.SetField(new Field("VexOffset", 9, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            // GRange is a single unsigned byte (code 2) at scale 1, so its decoded value is the
            // raw 0..255.
            Vector3CalMesg.SetField(new Field("GRange", 10, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            // PedalWeight, PedalPco and Mag all use scale 16. PedalPco is signed, so a stored -32
            // decodes to -2.0, while the unsigned fields top out at 65535/16 ≈ 4096.
            Vector3CalMesg.SetField(new Field("PedalWeight", 11, 132, 16, 0, "", false, Profile.Type.Uint16));
            fi++;
            Vector3CalMesg.SetField(new Field("PedalPco", 12, 131, 16, 0, "", false, Profile.Type.Sint16));
            fi++;
            Vector3CalMesg.SetField(new Field("Mag", 13, 132, 16, 0, "", false, Profile.Type.Uint16));
            fi++;
            Vector3CalMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            Vector3CalMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return Vector3CalMesg;  
        }
        /// <summary>
        /// Layout for message 263, four plain integer fields. MapMesgNum is 16-bit while FieldNum
        /// is 8-bit, matching the widths used here: message numbers go past 255 (up to 299) and
        /// field numbers stay at or below 254. The message has no timestamp field.
        /// </summary>
        static Mesg CreateDeviceFieldMapMesg()
        {
            ushort fi;
            Mesg DeviceFieldMapMesg = new Mesg("DeviceFieldMap", 263); 
            fi = 0;
            DeviceFieldMapMesg.SetField(new Field("MapMesgNum", 0, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            DeviceFieldMapMesg.SetField(new Field("FieldNum", 1, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            DeviceFieldMapMesg.SetField(new Field("DeviceIndex", 2, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            DeviceFieldMapMesg.SetField(new Field("DeveloperIndex", 3, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            DeviceFieldMapMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            DeviceFieldMapMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return DeviceFieldMapMesg;  
        }
        /// <summary>
        /// Layout for message 266. Speed/pace, heart rate and power settings each get a matching
        /// trio of fields: a type enumeration, a frequency sharing one enumeration type, and a
        /// duration in seconds.
        /// </summary>
        static Mesg CreateAudioPromptSettingsEventMesg()
        {
            ushort fi;
            Mesg AudioPromptSettingsEventMesg = new Mesg("AudioPromptSettingsEvent", 266); 
            fi = 0;
            // Timestamp here is field 0 with no units, while most other messages in this file put
            // Timestamp at 253. Code 134 is the 32-bit unsigned code the Uint32 fields also use.
            AudioPromptSettingsEventMesg.SetField(new Field("Timestamp", 0, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            // The Bool-typed alert switches use code 0, the same code as the enumeration fields.
            AudioPromptSettingsEventMesg.SetField(new Field("LapAlert", 1, 0, 1, 0, "", false, Profile.Type.Bool));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("SpeedPaceAlert", 2, 0, 1, 0, "", false, Profile.Type.Bool));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("HeartRateAlert", 3, 0, 1, 0, "", false, Profile.Type.Bool));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("SpeedPaceType", 4, 0, 1, 0, "", false, Profile.Type.FitnessAudioPromptTypePaceSpeed));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("SpeedPaceFreq", 5, 0, 1, 0, "", false, Profile.Type.FitnessAudioPromptFrequency));
            fi++;
            // Durations are Uint32 at scale 1 with units "s", so the raw value is a count of
            // seconds; for example, 300 decodes to 300 seconds.
            AudioPromptSettingsEventMesg.SetField(new Field("SpeedPaceDuration", 6, 134, 1, 0, "s", false, Profile.Type.Uint32));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("HeartRateType", 7, 0, 1, 0, "", false, Profile.Type.FitnessAudioPromptTypeHeartRate));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("HeartRateFreq", 8, 0, 1, 0, "", false, Profile.Type.FitnessAudioPromptFrequency));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("HeartRateDuration", 9, 134, 1, 0, "s", false, Profile.Type.Uint32));
            fi++;
            // AudioDialect uses the LanguageDialect enumeration, and TimerEvents, ActivityAlerts
            // and PowerAlert are further Bool switches at numbers 11 to 13.
            AudioPromptSettingsEventMesg.SetField(new Field("AudioDialect", 10, 0, 1, 0, "", false, Profile.Type.LanguageDialect));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("TimerEvents", 11, 0, 1, 0, "", false, Profile.Type.Bool));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("ActivityAlerts", 12, 0, 1, 0, "", false, Profile.Type.Bool));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("PowerAlert", 13, 0, 1, 0, "", false, Profile.Type.Bool));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("PowerType", 14, 0, 1, 0, "", false, Profile.Type.FitnessAudioPromptTypePower));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("PowerFreq", 15, 0, 1, 0, "", false, Profile.Type.FitnessAudioPromptFrequency));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("PowerDuration", 16, 134, 1, 0, "s", false, Profile.Type.Uint32));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            AudioPromptSettingsEventMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return AudioPromptSettingsEventMesg;  
        }
        /// <summary>
        /// Layout for message 268. It uses a header Timestamp at 253 and then numbers 0..11 for
        /// depth, interval, gas-loading and count values.
        /// </summary>
        static Mesg CreateDiveSummaryMesg()
        {
            ushort fi;
            Mesg DiveSummaryMesg = new Mesg("DiveSummary", 268); 
            fi = 0;
            DiveSummaryMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Profile.Type.DateTime));
            fi++;
            // ReferenceMesg and ReferenceIndex are typed MesgNum and MessageIndex and are both
            // 16-bit (code 132), the same width as the MessageIndex fields at 254 in other
            // messages.
            DiveSummaryMesg.SetField(new Field("ReferenceMesg", 0, 132, 1, 0, "", false, Profile.Type.MesgNum));
            fi++;
            DiveSummaryMesg.SetField(new Field("ReferenceIndex", 1, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            fi++;
            // Depths are Uint32 at scale 1000 in metres: a stored 12345 decodes to 12.345 m, and
            // the largest raw value decodes to about 4,294,967.295 m.
            DiveSummaryMesg.SetField(new Field("AvgDepth", 2, 134, 1000, 0, "m", false, Profile.Type.Uint32));
            fi++;
            DiveSummaryMesg.SetField(new Field("MaxDepth", 3, 134, 1000, 0, "m", false, Profile.Type.Uint32));
            fi++;
            DiveSummaryMesg.SetField(new Field("SurfaceInterval", 4, 134, 1, 0, "s", false, Profile.Type.Uint32));
            fi++;
            // The CNS percentages fit in one byte (raw 0..255), while the N2 percentages at 7 and
            // 8 are 16-bit, so their raw range reaches 65535.
            DiveSummaryMesg.SetField(new Field("StartCns", 5, 2, 1, 0, "percent", false, Profile.Type.Uint8));
            fi++;
            DiveSummaryMesg.SetField(new Field("EndCns", 6, 2, 1, 0, "percent", false, Profile.Type.Uint8));
            fi++;
            DiveSummaryMesg.SetField(new Field("StartN2", 7, 132, 1, 0, "percent", false, Profile.Type.Uint16));
            fi++;
            DiveSummaryMesg.SetField(new Field("EndN2", 8, 132, 1, 0, "percent", false, Profile.Type.Uint16));
            fi++;
            DiveSummaryMesg.SetField(new Field("O2Toxicity", 9, 132, 1, 0, "OTUs", false, Profile.Type.Uint16));
            fi++;
            DiveSummaryMesg.SetField(new Field("DiveNumber", 10, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            // BottomTime uses scale 1000 even though its units are seconds. A stored 90500 decodes
            // to 90.5 s, whereas SurfaceInterval at scale 1 decodes a stored 90 to 90 s.
            DiveSummaryMesg.SetField(new Field("BottomTime", 11, 134, 1000, 0, "s", false, Profile.Type.Uint32));
            fi++;
            DiveSummaryMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            DiveSummaryMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return DiveSummaryMesg;  
        }
        /// <summary>
        /// Layout for message 270. It uses both header numbers 254 (MessageIndex) and 253
        /// (Timestamp), then a Goal-typed Type field and a 16-bit Duration in seconds.
        /// </summary>
        static Mesg CreateChallengeMesg()
        {
            ushort fi;
            Mesg ChallengeMesg = new Mesg("Challenge", 270); 
            fi = 0;
            ChallengeMesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            fi++;
            ChallengeMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Profile.Type.DateTime));
            fi++;
            ChallengeMesg.SetField(new Field("Type", 0, 0, 1, 0, "", false, Profile.Type.Goal));
            fi++;
            // Duration is Uint16 at scale 1, so the longest value it can hold is 65535 s.
            ChallengeMesg.SetField(new Field("Duration", 1, 132, 1, 0, "s", false, Profile.Type.Uint16));
            fi++;
            ChallengeMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            ChallengeMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return ChallengeMesg;  
        }
        /// <summary>
        /// Layout for message 271. It has a MessageIndex at 254, 32-bit UnitId and Data, a text
        /// Name and a 16-bit Position, and no timestamp field.
        /// </summary>
        static Mesg CreateChallengeParticipantMesg()
        {
            ushort fi;
            Mesg ChallengeParticipantMesg = new Mesg("ChallengeParticipant", 271); 
            fi = 0;
            ChallengeParticipantMesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            fi++;
            ChallengeParticipantMesg.SetField(new Field("UnitId", 0, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            // Code 7 goes with the String type here and in every other string field in this file.
            ChallengeParticipantMesg.SetField(new Field("Name", 1, 7, 1, 0, "", false, Profile.Type.String));
            fi++;
            ChallengeParticipantMesg.SetField(new Field("Data", 2, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            ChallengeParticipantMesg.SetField(new Field("Position", 3, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            ChallengeParticipantMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            ChallengeParticipantMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return ChallengeParticipantMesg;  
        }
        /// <summary>
        /// Layout for message 278, describing one indexed image. Version is the only field with a
        /// non-unit scale.
        /// </summary>
        static Mesg CreateSoftwareImageMesg()
        {
            ushort fi;
            Mesg SoftwareImageMesg = new Mesg("SoftwareImage", 278); 
            fi = 0;
            SoftwareImageMesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            fi++;
            // Version uses scale 100: a stored 1234 decodes to 12.34, and the 16-bit ceiling of
            // 65535 decodes to 655.35.
            SoftwareImageMesg.SetField(new Field("Version", 0, 132, 100, 0, "", false, Profile.Type.Uint16));
            fi++;
            SoftwareImageMesg.SetField(new Field("PartNumber", 1, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            SoftwareImageMesg.SetField(new Field("DashNumber", 2, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            SoftwareImageMesg.SetField(new Field("AntfsIndex", 3, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            SoftwareImageMesg.SetField(new Field("HwmRgn", 4, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            // ByteUpdateRate is Uint32 at scale 1 with units bytes/sec, so the raw value is used
            // directly.
            SoftwareImageMesg.SetField(new Field("ByteUpdateRate", 5, 134, 1, 0, "bytes/sec", false, Profile.Type.Uint32));
            fi++;
            SoftwareImageMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            SoftwareImageMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return SoftwareImageMesg;  
        }
        /// <summary>
        /// Layout for message 281. It pairs current and previous readings: four DateTime fields at
        /// 0..3, two 16-bit altitude values, two one-byte percentages and two trend enumerations.
        /// </summary>
        static Mesg CreateHeatAltitudeAcclimatizationMesg()
        {
            ushort fi;
            Mesg HeatAltitudeAcclimatizationMesg = new Mesg("HeatAltitudeAcclimatization", 281); 
            fi = 0;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            // These DateTime fields use code 134 with no units, as the header Timestamp at 253
            // does.
            HeatAltitudeAcclimatizationMesg.SetField(new Field("AccAltitudeTs", 0, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("AccHeatTs", 1, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("PrevAccHeatTs", 2, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("PrevAccAltitudeTs", 3, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("AccAltitude", 4, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("PrevAccAltitude", 5, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("AccHeatPrcnt", 6, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            // HeatTrend and AltitudeTrend share the AcclimatizationTrend enumeration and use code
            // 0 like every enumeration here.
            HeatAltitudeAcclimatizationMesg.SetField(new Field("HeatTrend", 7, 0, 1, 0, "", false, Profile.Type.AcclimatizationTrend));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("AltitudeTrend", 8, 0, 1, 0, "", false, Profile.Type.AcclimatizationTrend));
            fi++;
            // PrevAccHeatPrcnt is number 9 even though the field registered before it is 8, so
            // numbers follow the field, not the registration order.
            HeatAltitudeAcclimatizationMesg.SetField(new Field("PrevAccHeatPrcnt", 9, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            HeatAltitudeAcclimatizationMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return HeatAltitudeAcclimatizationMesg;  
        }
        /// <summary>
        /// Layout for message 282. Its only data field is number 1, with no field 0 defined.
        /// </summary>
        static Mesg CreateLivingAltitudeMesg()
        {
            ushort fi;
            Mesg LivingAltitudeMesg = new Mesg("LivingAltitude", 282); 
            fi = 0;
            LivingAltitudeMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            // Altitude is the only code-133 (Sint32) field in this file. Scale 65536 makes it
            // 16.16 fixed-point: a stored 98304 decodes to 1.5 and a stored -131072 to -2.0.
            LivingAltitudeMesg.SetField(new Field("Altitude", 1, 133, 65536, 0, "", false, Profile.Type.Sint32));
            fi++;
            LivingAltitudeMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            LivingAltitudeMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return LivingAltitudeMesg;  
        }
        /// <summary>
        /// Layout for message 283: a header Timestamp and one BarkQualityFactor enumeration at 0.
        /// </summary>
        static Mesg CreateDogBarkQualityFactorMesg()
        {
            ushort fi;
            Mesg DogBarkQualityFactorMesg = new Mesg("DogBarkQualityFactor", 283); 
            fi = 0;
            DogBarkQualityFactorMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            DogBarkQualityFactorMesg.SetField(new Field("BarkQualityFactor", 0, 0, 1, 0, "", false, Profile.Type.BarkQualityFactor));
            fi++;
            DogBarkQualityFactorMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            DogBarkQualityFactorMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return DogBarkQualityFactorMesg;  
        }
        /// <summary>
        /// Layout for message 288. It holds a header Timestamp, two signed single-byte readings and
        /// a 16-bit age in minutes.
        /// </summary>
        static Mesg CreateFirstbeatMetadataMesg()
        {
            ushort fi;
            Mesg FirstbeatMetadataMesg = new Mesg("FirstbeatMetadata", 288); 
            fi = 0;
            FirstbeatMetadataMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            // Temperature and Humidity are the only code-1 (Sint8) fields here. At scale 1 their
            // decoded range is -128..127, in C and percent respectively.
            FirstbeatMetadataMesg.SetField(new Field("Temperature", 0, 1, 1, 0, "C", false, Profile.Type.Sint8));
            fi++;
            FirstbeatMetadataMesg.SetField(new Field("Humidity", 1, 1, 1, 0, "percent", false, Profile.Type.Sint8));
            fi++;
            // WeatherReportAge is Uint16 in minutes, so it can hold up to 65535 minutes.
            FirstbeatMetadataMesg.SetField(new Field("WeatherReportAge", 2, 132, 1, 0, "minutes", false, Profile.Type.Uint16));
            fi++;
            FirstbeatMetadataMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            FirstbeatMetadataMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return FirstbeatMetadataMesg;  
        }
        /// <summary>
        /// Layout for message 289. It has a 16-bit Time in seconds, a 32-bit EnergyTotal and a
        /// 16-bit ZeroCrossCnt, all at scale 1.
        /// </summary>
        static Mesg CreateAadAccelFeaturesMesg()
        {
            ushort fi;
            Mesg AadAccelFeaturesMesg = new Mesg("AadAccelFeatures", 289); 
            fi = 0;
            AadAccelFeaturesMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            AadAccelFeaturesMesg.SetField(new Field("Time", 0, 132, 1, 0, "s", false, Profile.Type.Uint16));
            fi++;
            AadAccelFeaturesMesg.SetField(new Field("EnergyTotal", 1, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            AadAccelFeaturesMesg.SetField(new Field("ZeroCrossCnt", 2, 132, 1, 0, "", false, Profile.Type.Uint16));
            fi++;
            AadAccelFeaturesMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            AadAccelFeaturesMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return AadAccelFeaturesMesg;  
        }
        /// <summary>
        /// Layout for message 290. It pairs the 32-bit header Timestamp with a 16-bit TimestampMs,
        /// and carries a 16-bit Time in milliseconds.
        /// </summary>
        static Mesg CreateBeatIntervalsMesg()
        {
            ushort fi;
            Mesg BeatIntervalsMesg = new Mesg("BeatIntervals", 290); 
            fi = 0;
            BeatIntervalsMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            BeatIntervalsMesg.SetField(new Field("TimestampMs", 0, 132, 1, 0, "ms", false, Profile.Type.Uint16));
            fi++;
            // Time is Uint16 in ms at scale 1, so one value holds at most 65535 ms.
            BeatIntervalsMesg.SetField(new Field("Time", 1, 132, 1, 0, "ms", false, Profile.Type.Uint16));
            fi++;
            BeatIntervalsMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            BeatIntervalsMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return BeatIntervalsMesg;  
        }
        /// <summary>
        /// Layout for message 291. It records an event, a popup enumeration, a one-byte battery
        /// percentage, a one-byte session id, and Sport and SubSport enumerations.
        /// </summary>
        static Mesg CreateSystemUserBehaviorMesg()
        {
            ushort fi;
            Mesg SystemUserBehaviorMesg = new Mesg("SystemUserBehavior", 291); 
            fi = 0;
            SystemUserBehaviorMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            // SystemEvent uses code 140, as MusicEvent and PaymentEvent do. PaymentEvent is typed
            // Uint32z, which ties code 140 to that 32-bit type rather than to code 0 used by the
            // other enumerations.
            SystemUserBehaviorMesg.SetField(new Field("SystemEvent", 0, 140, 1, 0, "", false, Profile.Type.SystemEvent));
            fi++;
            SystemUserBehaviorMesg.SetField(new Field("SystemPopup", 1, 0, 1, 0, "", false, Profile.Type.SystemPopup));
            fi++;
            SystemUserBehaviorMesg.SetField(new Field("BatteryPercent", 2, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            SystemUserBehaviorMesg.SetField(new Field("SessionId", 3, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            SystemUserBehaviorMesg.SetField(new Field("Sport", 4, 0, 1, 0, "", false, Profile.Type.Sport));
            fi++;
            SystemUserBehaviorMesg.SetField(new Field("SubSport", 5, 0, 1, 0, "", false, Profile.Type.SubSport));
            fi++;
            SystemUserBehaviorMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            SystemUserBehaviorMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return SystemUserBehaviorMesg;  
        }
        /// <summary>
        /// Layout for message 292, the largest of the three behaviour messages. It carries many
        /// enumerations for popups, sources and entry points, two String fields (MusicProvider and
        /// HpName) and two 32-bit counters.
        /// </summary>
        static Mesg CreateMusicUserBehaviorMesg()
        {
            ushort fi;
            Mesg MusicUserBehaviorMesg = new Mesg("MusicUserBehavior", 292); 
            fi = 0;
            MusicUserBehaviorMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicEvent", 0, 140, 1, 0, "", false, Profile.Type.MusicEvent));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicPopup", 1, 0, 1, 0, "", false, Profile.Type.MusicPopup));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicSource", 2, 0, 1, 0, "", false, Profile.Type.MusicSource));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicEntryPoint", 3, 0, 1, 0, "", false, Profile.Type.MusicEntryPoint));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("HeadphonePairingEntryPoint", 4, 0, 1, 0, "", false, Profile.Type.HeadphonePairingEntryPoint));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicCategory", 5, 0, 1, 0, "", false, Profile.Type.MusicCategory));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicProvider", 6, 7, 1, 0, "", false, Profile.Type.String));
            fi++;
            // CiqAppId and Address are each a single unsigned byte (code 2) at scale 1.
            MusicUserBehaviorMesg.SetField(new Field("CiqAppId", 7, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            // NumSongs and MusicStorage are Uint32 with no units, so their raw values are used
            // as-is.
            MusicUserBehaviorMesg.SetField(new Field("NumSongs", 8, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("HpName", 9, 7, 1, 0, "", false, Profile.Type.String));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("Address", 10, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicOptionEntryPoint", 11, 0, 1, 0, "", false, Profile.Type.MusicOptionEntryPoint));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicSourceEntryPoint", 12, 0, 1, 0, "", false, Profile.Type.MusicSourceEntryPoint));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("MusicStorage", 13, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            MusicUserBehaviorMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return MusicUserBehaviorMesg;  
        }
        /// <summary>
        /// Layout for message 293. It has event and popup fields, wallet, entry-point, card and
        /// transit enumerations, two one-byte card counts and two 32-bit time values with no units.
        /// </summary>
        static Mesg CreatePaymentUserBehaviorMesg()
        {
            ushort fi;
            Mesg PaymentUserBehaviorMesg = new Mesg("PaymentUserBehavior", 293); 
            fi = 0;
            PaymentUserBehaviorMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            // Unlike the SystemEvent and MusicEvent fields, this event field is typed Uint32z
            // rather than a named enumeration, though it shares code 140 with them.
            PaymentUserBehaviorMesg.SetField(new Field("PaymentEvent", 0, 140, 1, 0, "", false, Profile.Type.Uint32z));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("PaymentPopup", 1, 0, 1, 0, "", false, Profile.Type.PaymentPopup));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("WalletStatus", 2, 0, 1, 0, "", false, Profile.Type.WalletStatus));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("PaymentEntryPoint", 3, 0, 1, 0, "", false, Profile.Type.PaymentEntryPoint));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("CardType", 4, 0, 1, 0, "", false, Profile.Type.CardType));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("ActiveCardCount", 5, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("InactiveCardCount", 6, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("TransitProvider", 7, 0, 1, 0, "", false, Profile.Type.TransitProvider));
            fi++;
            // TopupTime and TransactionTime are plain Uint32 with no units, not DateTime like the
            // header Timestamp.
            PaymentUserBehaviorMesg.SetField(new Field("TopupTime", 8, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("TransactionTime", 9, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            PaymentUserBehaviorMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return PaymentUserBehaviorMesg;  
        }
        /// <summary>
        /// Layout for message 296. It has Sport and SubSport enumerations and a one-byte
        /// StartThreshold, and no timestamp field.
        /// </summary>
        static Mesg CreateSportSettingsMesg()
        {
            ushort fi;
            Mesg SportSettingsMesg = new Mesg("SportSettings", 296); 
            fi = 0;
            SportSettingsMesg.SetField(new Field("Sport", 0, 0, 1, 0, "", false, Profile.Type.Sport));
            fi++;
            SportSettingsMesg.SetField(new Field("SubSport", 1, 0, 1, 0, "", false, Profile.Type.SubSport));
            fi++;
            SportSettingsMesg.SetField(new Field("StartThreshold", 2, 2, 1, 0, "", false, Profile.Type.Uint8));
            fi++;
            SportSettingsMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            SportSettingsMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return SportSettingsMesg;  
        }
        /// <summary>
        /// Layout for message 297: a header Timestamp and one scaled rate field.
        /// </summary>
        static Mesg CreateRespirationRateMesg()
        {
            ushort fi;
            Mesg RespirationRateMesg = new Mesg("RespirationRate", 297); 
            fi = 0;
            RespirationRateMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            // Sint16 at scale 100 in breaths/min: a stored 1550 decodes to 15.5. The signed range
            // allows negative decoded values and tops out at 327.67.
            RespirationRateMesg.SetField(new Field("RespirationRate", 0, 131, 100, 0, "breaths/min", false, Profile.Type.Sint16));
            fi++;
            RespirationRateMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            RespirationRateMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return RespirationRateMesg;  
        }
        /// <summary>
        /// Layout for message 298. It holds two rate averages with the same Sint16, scale-100
        /// encoding as field 0 of message 297.
        /// </summary>
        static Mesg CreateRespirationRateWakeAverageMesg()
        {
            ushort fi;
            Mesg RespirationRateWakeAverageMesg = new Mesg("RespirationRateWakeAverage", 298); 
            fi = 0;
            RespirationRateWakeAverageMesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));
            fi++;
            RespirationRateWakeAverageMesg.SetField(new Field("RespirationRateDailyWakeAverage", 0, 131, 100, 0, "breaths/min", false, Profile.Type.Sint16));
            fi++;
            RespirationRateWakeAverageMesg.SetField(new Field("RespirationRateLongTermWakeAverage", 1, 131, 100, 0, "breaths/min", false, Profile.Type.Sint16));
            fi++;
            RespirationRateWakeAverageMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            RespirationRateWakeAverageMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            return RespirationRateWakeAverageMesg;  
        }
        /// <summary>
        /// Layout for message 299. It has no timestamp or message index, and its Id is a Uint32 at
        /// field 9.
        /// </summary>
        static Mesg CreateGunProfileMesg()
        {
            ushort fi;
            Mesg GunProfileMesg = new Mesg("GunProfile", 299); 
            fi = 0;
            GunProfileMesg.SetField(new Field("Gauge", 0, 0, 1, 0, "", false, Profile.Type.Gauge));
            fi++;
            // BarrelLength is Uint32 in cm and ShellLength Uint16 in mm, both at scale 1, so each
            // decodes to its raw integer.
            GunProfileMesg.SetField(new Field("BarrelLength", 1, 134, 1, 0, "cm", false, Profile.Type.Uint32));
            fi++;
            GunProfileMesg.SetField(new Field("Choke", 2, 0, 1, 0, "", false, Profile.Type.Choke));
            fi++;
            GunProfileMesg.SetField(new Field("ShellLength", 3, 132, 1, 0, "mm", false, Profile.Type.Uint16));
            fi++;
            // ShotSize, ShotWeight and ShotMaterial are each a separate enumeration type, all with
            // code 0.
            GunProfileMesg.SetField(new Field("ShotSize", 4, 0, 1, 0, "", false, Profile.Type.ShotSize));
            fi++;
            GunProfileMesg.SetField(new Field("ShotWeight", 5, 0, 1, 0, "", false, Profile.Type.ShotWeight));
            fi++;
            GunProfileMesg.SetField(new Field("ShotMaterial", 6, 0, 1, 0, "", false, Profile.Type.ShotMaterial));
            fi++;
            // GunName and AmmunitionName are both String fields with code 7.
            GunProfileMesg.SetField(new Field("GunName", 7, 7, 1, 0, "", false, Profile.Type.String));
            fi++;
            GunProfileMesg.SetField(new Field("AmmunitionName", 8, 7, 1, 0, "", false, Profile.Type.String));
            fi++;
            GunProfileMesg.SetField(new Field("Id", 9, 134, 1, 0, "", false, Profile.Type.Uint32));
            fi++;
            GunProfileMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            fi++;
            GunProfileMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            fi++;

            // Each call builds a new Mesg, so changes a caller makes to it do not reach any other
            // call's result.
            return GunProfileMesg;  
        }
    }
}

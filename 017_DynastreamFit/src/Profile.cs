/*
 * Builds in-memory definitions of a group of FIT message types, with one private factory per
 * message, each returning a new Mesg filled with Field definitions. Every factory adds fields in a
 * fixed order and keeps a running counter in step with those additions, so FieldsList[index]
 * refers to the field just added when subfields or components must be attached to it. Subfields
 * carry maps that select them from the value of another field in the same message. Components
 * split one raw field into bit runs that feed other fields. Each message ends with Checksum and
 * Pad entries, and this code only describes layouts without reading or writing any file data.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements FIT data profile
    /// </summary>
    public static partial class Profile
    {
        /// <summary>
        /// Builds the sensor profile definition. Each Field call passes the name, field number,
        /// base type code, scale, offset, units, an accumulate flag and the profile type. Field
        /// numbers are wire identifiers, while list position is insertion order, and the two drift
        /// apart: Product is field 35 but sits at position 34.
        /// </summary>
        private static Mesg CreateSensorProfileMesg()
        {
            // index tracks how many fields have been added so far. It must be incremented after
            // every SetField, including fields with no subfields, or a later FieldsList[index]
            // would attach subfields to the wrong field.
            ushort index;
            // index2 points at the most recently added subfield of the current field so that
            // AddMap reaches it. It is reset to 0 before each field's subfield list is built.
            ushort index2;
            Mesg mesg = new Mesg("SensorProfile", MesgNum.SensorProfile);

            index = 0;
            // MessageIndex uses the common field number 254 rather than a small number. Because it
            // is added first, it takes list position 0.
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            index++;

            mesg.SetField(new Field("AntChannelId", 0, 140, 1, 0, "", false, Profile.Type.AntChannelId));
            index++;

            mesg.SetField(new Field("AntChannelType", 1, 2, 1, 0, "", false, Profile.Type.AntChannelType));
            index++;

            mesg.SetField(new Field("Name", 2, 7, 1, 0, "", false, Profile.Type.String));
            index++;

            mesg.SetField(new Field("Enabled", 3, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Log", 4, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("AutoCrankLength", 5, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("AutoWheelCal", 6, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("AutoPowerZero", 7, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("SpeedSource", 8, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            // Under the FIT scale and offset convention, a value is raw / scale − offset. Scale 2
            // with offset −110 therefore gives half-millimetre steps starting at 110 mm: a raw 130
            // decodes to 130 / 2 + 110 = 175 mm.
            mesg.SetField(new Field("CrankLength", 9, 2, 2, -110, "mm", false, Profile.Type.Uint8));
            index++;

            // Scale 1000 with unit m stores the wheel size in thousandths of a metre, so a raw
            // 2105 reads as 2.105 m.
            mesg.SetField(new Field("CustomWheelsize", 10, 132, 1000, 0, "m", false, Profile.Type.Uint16));
            index++;

            // Scale 10 gives tenths of a percent, so a raw 1005 reads as 100.5 %.
            mesg.SetField(new Field("CalFactor", 11, 132, 10, 0, "%", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("OdometerRollover", 12, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            // This is a 32-bit field (base code 134) with scale 100, so a raw 123456 reads as
            // 1234.56 m.
            mesg.SetField(new Field("Odometer", 13, 134, 100, 0, "m", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("VirbRecordingMode", 14, 2, 1, 0, "", false, Profile.Type.VideoRecordingMode));
            index++;

            mesg.SetField(new Field("RemoteActionPress", 15, 2, 1, 0, "", false, Profile.Type.RemoteAction));
            index++;

            mesg.SetField(new Field("RemoteActionPressHold", 16, 2, 1, 0, "", false, Profile.Type.RemoteAction));
            index++;

            // The four gear fields use base code 10 to match their Uint8z profile type, and they
            // stay separate fields with no components joining them.
            mesg.SetField(new Field("FrontGearNum", 17, 10, 1, 0, "", false, Profile.Type.Uint8z));
            index++;

            mesg.SetField(new Field("FrontGear", 18, 10, 1, 0, "", false, Profile.Type.Uint8z));
            index++;

            mesg.SetField(new Field("RearGearNum", 19, 10, 1, 0, "", false, Profile.Type.Uint8z));
            index++;

            mesg.SetField(new Field("RearGear", 20, 10, 1, 0, "", false, Profile.Type.Uint8z));
            index++;

            mesg.SetField(new Field("AutoWheelsize", 21, 132, 1000, 0, "m", false, Profile.Type.Uint16));
            index++;

            // Field numbers jump from 21 to 24 here, so code that looks up fields must go by
            // number and not assume that numbers equal positions.
            mesg.SetField(new Field("AutoSdmCal", 24, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            // Scale 100 with no unit means a raw 350 reads as a ratio of 3.5.
            mesg.SetField(new Field("GearRatio", 25, 132, 100, 0, "", false, Profile.Type.Uint16));
            index++;

            // Scale 10 means a raw 95 reads as 9.5 kg.
            mesg.SetField(new Field("BikeWeight", 26, 132, 10, 0, "kg", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("RemoteActionDoublePress", 27, 2, 1, 0, "", false, Profile.Type.RemoteAction));
            index++;

            mesg.SetField(new Field("RemoteActionButtonsPress", 28, 2, 1, 0, "", false, Profile.Type.RemoteAction));
            index++;

            mesg.SetField(new Field("RemoteActionButtonsPressHold", 29, 2, 1, 0, "", false, Profile.Type.RemoteAction));
            index++;

            mesg.SetField(new Field("RemoteActionButtonsDoublePress", 30, 2, 1, 0, "", false, Profile.Type.RemoteAction));
            index++;

            mesg.SetField(new Field("PeakPowerPhasePercentage", 31, 2, 1, 0, "%", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("PartNumber", 32, 132, 1, 0, "", false, Profile.Type.Uint16));
            index++;

            // Manufacturer is field 33, and the subfield maps attached to Product and
            // HrmCapabilitiesSupported below key on this number. Renumbering this field would
            // leave those maps pointing at nothing.
            mesg.SetField(new Field("Manufacturer", 33, 132, 1, 0, "", false, Profile.Type.Manufacturer));
            index++;

            // Scale 100 means a raw 315 reads as 3.15.
            mesg.SetField(new Field("SoftwareVersion", 34, 132, 100, 0, "", false, Profile.Type.Uint16));
            index++;

            // Product is declared as a plain Uint16. The subfields below give the same raw value
            // other names, chosen by Manufacturer. index is not advanced after this call, so
            // FieldsList[index] still refers to Product.
            mesg.SetField(new Field("Product", 35, 132, 1, 0, "", false, Profile.Type.Uint16));

            // index equals 34 at this point, which is Product's position, because Product's
            // increment is delayed until its subfields are attached.
            index2 = 0;
            // FaveroProduct applies when field 33 holds 263. It keeps base code 132, scale 1 and
            // no offset, so the raw value decodes the same way and only its name changes.
            mesg.FieldsList[index].subfields.Add(new Subfield("FaveroProduct", 132, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(33, 263);
            index2++;
            // DorlerenProduct gets three maps, and each AddMap adds another value of field 33 (1,
            // 15 or 13) under which this subfield applies. index2 was incremented first so these
            // maps land on this subfield and not on FaveroProduct.
            mesg.FieldsList[index].subfields.Add(new Subfield("DorlerenProduct", 132, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(33, 1);
            mesg.FieldsList[index].subfields[index2].AddMap(33, 15);
            mesg.FieldsList[index].subfields[index2].AddMap(33, 13);
            index2++;
            // The increment for Product happens only after both subfields are in place, which
            // brings index back in step with the field count.
            index++;

            mesg.SetField(new Field("BikeLightNetworkConfig", 36, 0, 1, 0, "", false, Profile.Type.BikeLightNetworkConfigType));
            index++;

            mesg.SetField(new Field("BikeLightType", 37, 0, 1, 0, "", false, Profile.Type.BikeLightLightType));
            index++;

            mesg.SetField(new Field("BikeLightBeam", 38, 0, 1, 0, "", false, Profile.Type.BikeLightBeamType));
            index++;

            mesg.SetField(new Field("BikeLightMode", 39, 0, 1, 0, "", false, Profile.Type.BikeLightModeType));
            index++;

            // BikeLightSettings uses base code 139 together with a bit-set profile type, so its
            // raw value is a set of flags rather than a count.
            mesg.SetField(new Field("BikeLightSettings", 40, 139, 1, 0, "", false, Profile.Type.BikeLightSettingsBits));
            index++;

            mesg.SetField(new Field("BikeLightBeamFocus", 41, 2, 1, 0, "%", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("TePsEnabled", 42, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("CyclingDynamicsEnabled", 43, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            // As with Product, index is not advanced here, so the subfield added below attaches to
            // this field.
            mesg.SetField(new Field("HrmCapabilitiesSupported", 44, 10, 1, 0, "", false, Profile.Type.HrmCapabilityBits));

            // Uses the same manufacturer values as DorlerenProduct, keyed on field 33 of this
            // message.
            index2 = 0;
            // This subfield keeps base code 10, scale 1 and no offset from its parent. Its three
            // maps repeat the field-33 values used by DorlerenProduct, and index2 starts at 0
            // because this field's subfield list is separate from Product's.
            mesg.FieldsList[index].subfields.Add(new Subfield("DorlerenHrmCapabilitiesSupported", 10, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(33, 1);
            mesg.FieldsList[index].subfields[index2].AddMap(33, 15);
            mesg.FieldsList[index].subfields[index2].AddMap(33, 13);
            index2++;
            // This delayed increment brings index back in step after the subfield block.
            index++;

            mesg.SetField(new Field("AdvancedSpeedSource", 45, 0, 1, 0, "", false, Profile.Type.SensorSourceUsage));
            index++;

            mesg.SetField(new Field("AdvancedDistanceSource", 46, 0, 1, 0, "", false, Profile.Type.SensorSourceUsage));
            index++;

            mesg.SetField(new Field("BikeLightRadarCapable", 47, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("PowerCalibrationPrompt", 48, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("BikeLightBeamIntensity", 49, 2, 1, 0, "%", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("BleAddress", 50, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("SensorTech", 51, 0, 1, 0, "", false, Profile.Type.SensorTechType));
            index++;

            mesg.SetField(new Field("SensorType", 52, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("BleAddrType", 53, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("ShimanoDi2ToneFrequency", 54, 0, 1, 0, "", false, Profile.Type.ToneFrequency));
            index++;

            // ChainWeight, ChainLength and SpanLength use scale 1, so their raw values are already
            // in grams or millimetres.
            mesg.SetField(new Field("ChainWeight", 55, 132, 1, 0, "g", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("ChainLength", 56, 132, 1, 0, "mm", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("SpanLength", 57, 132, 1, 0, "mm", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("Location", 58, 0, 1, 0, "", false, Profile.Type.SensorLocation));
            index++;

            mesg.SetField(new Field("ExdProductType", 59, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("AutoSetFrontGears", 60, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("AutoSetRearGears", 61, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("HrBeatEventType", 62, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("ClubType", 63, 0, 1, 0, "", false, Profile.Type.GolfClub));
            index++;

            // ClubIdUpper and ClubIdLower are independent 32-bit fields, and nothing in this
            // definition combines them.
            mesg.SetField(new Field("ClubIdUpper", 64, 134, 1, 0, "", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("ClubIdLower", 65, 134, 1, 0, "", false, Profile.Type.Uint32));
            index++;

            // Scale 100 means a raw 7250 reads as 72.5 kg.
            mesg.SetField(new Field("RiderWeight", 66, 132, 100, 0, "kg", false, Profile.Type.Uint16));
            index++;

            // Scale 10 with unit mm means a raw 17800 reads as 1780 mm.
            mesg.SetField(new Field("RiderHeight", 67, 132, 10, 0, "mm", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("AutoSensorConfig", 68, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            // Scale 1000 means a raw 300 reads as 0.3 m^2.
            mesg.SetField(new Field("Cda", 69, 132, 1000, 0, "m^2", false, Profile.Type.Uint16));
            index++;

            // MaintenanceDate carries the DateTime profile type with unit s, the same pairing used
            // by the Timestamp fields elsewhere in this file.
            mesg.SetField(new Field("MaintenanceDate", 70, 134, 1, 0, "s", false, Profile.Type.DateTime));
            index++;

            mesg.SetField(new Field("MaintenanceAlert", 71, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            // Every message built in this file ends with Checksum (252) and Pad (251), added after
            // all numbered data fields.
            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Builds the watch face settings definition. In this message, the meaning of several byte
        /// fields depends on Mode, which is field 0.
        /// </summary>
        private static Mesg CreateWatchfaceSettingsMesg()
        {
            ushort index;
            ushort index2;
            Mesg mesg = new Mesg("WatchfaceSettings", MesgNum.WatchfaceSettings);

            index = 0;
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            index++;

            mesg.SetField(new Field("Mode", 0, 0, 1, 0, "", false, Profile.Type.WatchfaceMode));
            index++;

            // Layout is stored as a raw byte. Its subfields rename it by Mode: DigitalLayout when
            // field 0 is 0 and AnalogLayout when it is 1. For any other Mode value, only the
            // generic Layout name applies.
            mesg.SetField(new Field("Layout", 1, 13, 1, 0, "", false, Profile.Type.Byte));

            index2 = 0;
            // Both subfields map on field 0, so Mode must be defined before Layout, as it is
            // above.
            mesg.FieldsList[index].subfields.Add(new Subfield("DigitalLayout", 0, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(0, 0);
            index2++;
            mesg.FieldsList[index].subfields.Add(new Subfield("AnalogLayout", 0, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(0, 1);
            index2++;
            index++;

            // TickStyle has only a digital form, so it gains a subfield name only when Mode is 0.
            mesg.SetField(new Field("TickStyle", 2, 13, 1, 0, "", false, Profile.Type.Byte));

            index2 = 0;
            mesg.FieldsList[index].subfields.Add(new Subfield("DigitalTickStyle", 0, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(0, 0);
            index2++;
            index++;

            // Data follows the same Mode-keyed pattern as Layout, with separate digital and analog
            // names.
            mesg.SetField(new Field("Data", 3, 13, 1, 0, "", false, Profile.Type.Byte));

            index2 = 0;
            mesg.FieldsList[index].subfields.Add(new Subfield("DigitalData", 0, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(0, 0);
            index2++;
            mesg.FieldsList[index].subfields.Add(new Subfield("AnalogData", 0, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(0, 1);
            index2++;
            index++;

            mesg.SetField(new Field("ShowIcons", 4, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("AccentColor", 5, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("BlackBackground", 6, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            // Background has only an analog form, mapped to Mode value 1.
            mesg.SetField(new Field("Background", 7, 13, 1, 0, "", false, Profile.Type.Byte));

            index2 = 0;
            mesg.FieldsList[index].subfields.Add(new Subfield("AnalogBackground", 0, 1, 0, ""));
            mesg.FieldsList[index].subfields[index2].AddMap(0, 1);
            index2++;
            index++;

            mesg.SetField(new Field("DisplayOptions", 8, 0, 1, 0, "", false, Profile.Type.DisplayOptions));
            index++;

            // ConfigData is split by ten components that alternate between field 10 (DataType) and
            // field 11 (DataLayout). Each takes the next 8 bits in order, with scale 1 and no
            // offset, so successive bytes unpack as type and layout pairs: the first byte goes to
            // DataType, the second to DataLayout, and so on. Changing the order of these calls
            // would swap which byte lands in which field.
            mesg.SetField(new Field("ConfigData", 9, 132, 1, 0, "", false, Profile.Type.Uint16));
            mesg.FieldsList[index].components.Add(new FieldComponent(10, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(11, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(10, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(11, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(10, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(11, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(10, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(11, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(10, false, 8, 1, 0));
            mesg.FieldsList[index].components.Add(new FieldComponent(11, false, 8, 1, 0));
            index++;

            // DataType (field 10) and DataLayout (field 11) are the targets of the ConfigData
            // components, so their numbers must match the first argument of those components.
            mesg.SetField(new Field("DataType", 10, 2, 1, 0, "", false, Profile.Type.WatchfaceDataType));
            index++;

            mesg.SetField(new Field("DataLayout", 11, 2, 1, 0, "", false, Profile.Type.WatchfaceDataLayout));
            index++;

            mesg.SetField(new Field("Id", 12, 134, 1, 0, "", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// The message number 179 is passed as a literal rather than through MesgNum. No subfields
        /// are added here, so only index is declared.
        /// </summary>
        private static Mesg CreateBikelightAutoSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("BikelightAutoSettings", 179);

            index = 0;
            mesg.SetField(new Field("Deceleration", 0, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("PowerConservation", 1, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("ConservationMode", 2, 2, 1, 0, "", false, Profile.Type.PowerConservationMode));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Uses message number 180 and declares five independent Bool flags followed by the closing
        /// Checksum and Pad.
        /// </summary>
        private static Mesg CreateBikelightButtonSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("BikelightButtonSettings", 180);

            index = 0;
            mesg.SetField(new Field("Overdrive", 0, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("High", 1, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Medium", 2, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Low", 3, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Flashing", 4, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Uses message number 181 and has the same shape as the button settings: four Bool flags,
        /// then Checksum and Pad.
        /// </summary>
        private static Mesg CreateBikelightControllerAutoSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("BikelightControllerAutoSettings", 181);

            index = 0;
            mesg.SetField(new Field("OnOff", 0, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("LightIntensity", 1, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("TurnSignalCancellation", 2, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("BeamMode", 3, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Uses message number 188 and starts with Timestamp, which is the common field number 253.
        /// Some on/off fields use the Switch profile type while TransmitHrEnabled uses Bool, so the
        /// two kinds decode through different types.
        /// </summary>
        private static Mesg CreateOhrSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("OhrSettings", 188);

            index = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Profile.Type.DateTime));
            index++;

            mesg.SetField(new Field("Enabled", 0, 0, 1, 0, "", false, Profile.Type.Switch));
            index++;

            // SampleRate has scale 1 with unit s, so the raw count is already in seconds.
            mesg.SetField(new Field("SampleRate", 1, 132, 1, 0, "s", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("TransmitHrEnabled", 2, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("BroadcastDuringActivity", 3, 0, 1, 0, "", false, Profile.Type.Switch));
            index++;

            mesg.SetField(new Field("SwimEnabled", 4, 0, 1, 0, "", false, Profile.Type.Switch));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Uses message number 196. The first two fields are string fields (base code 7), and this
        /// definition only declares their layout without holding any values.
        /// </summary>
        private static Mesg CreateGcQueueInfoMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("GcQueueInfo", 196);

            index = 0;
            mesg.SetField(new Field("OauthToken", 0, 7, 1, 0, "", false, Profile.Type.String));
            index++;

            mesg.SetField(new Field("OauthSecret", 1, 7, 1, 0, "", false, Profile.Type.String));
            index++;

            mesg.SetField(new Field("QueueHasData", 2, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Uses message number 203. BikeRadarToneFrequency shares the ToneFrequency profile type
        /// with ShimanoDi2ToneFrequency in the sensor profile.
        /// </summary>
        private static Mesg CreateBikeRadarSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("BikeRadarSettings", 203);

            index = 0;
            mesg.SetField(new Field("BikeRadarVehiclesDisplaySide", 0, 0, 1, 0, "", false, Profile.Type.BikeRadarVehiclesDisplaySide));
            index++;

            mesg.SetField(new Field("BikeRadarHaloDisplay", 1, 0, 1, 0, "", false, Profile.Type.BikeRadarHaloDisplay));
            index++;

            mesg.SetField(new Field("BikeRadarToneFrequency", 2, 0, 1, 0, "", false, Profile.Type.ToneFrequency));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Unlike the literal-numbered messages, this one takes its number from MesgNum.TimeInZone.
        /// </summary>
        private static Mesg CreateTimeInZoneMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("TimeInZone", MesgNum.TimeInZone);

            index = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Profile.Type.DateTime));
            index++;

            // ReferenceMesg (a MesgNum) and ReferenceIndex (a MessageIndex) together point at
            // another message by its type and index.
            mesg.SetField(new Field("ReferenceMesg", 0, 132, 1, 0, "", false, Profile.Type.MesgNum));
            index++;

            mesg.SetField(new Field("ReferenceIndex", 1, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            index++;

            // The four time-in-zone fields are 32-bit with scale 1000, giving millisecond
            // resolution: a raw 60000 reads as 60 s.
            mesg.SetField(new Field("TimeInHrZone", 2, 134, 1000, 0, "s", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("TimeInSpeedZone", 3, 134, 1000, 0, "s", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("TimeInCadenceZone", 4, 134, 1000, 0, "s", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("TimeInPowerZone", 5, 134, 1000, 0, "s", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("HrZoneHighBoundary", 6, 2, 1, 0, "bpm", false, Profile.Type.Uint8));
            index++;

            // Scale 1000 with unit m/s means a raw 5000 reads as 5 m/s.
            mesg.SetField(new Field("SpeedZoneHighBoundary", 7, 132, 1000, 0, "m/s", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("CadenceZoneHighBondary", 8, 2, 1, 0, "rpm", false, Profile.Type.Uint8));
            index++;

            // Scale 1 with unit watts means the raw value is the boundary in watts.
            mesg.SetField(new Field("PowerZoneHighBoundary", 9, 132, 1, 0, "watts", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("HrCalcType", 10, 0, 1, 0, "", false, Profile.Type.HrZoneCalc));
            index++;

            mesg.SetField(new Field("MaxHeartRate", 11, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("RestingHeartRate", 12, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("ThresholdHeartRate", 13, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("PwrCalcType", 14, 0, 1, 0, "", false, Profile.Type.PwrZoneCalc));
            index++;

            mesg.SetField(new Field("FunctionalThresholdPower", 15, 132, 1, 0, "", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Uses message number 218. Overlay is a 32-bit bit-set field, so each bit can be set
        /// independently.
        /// </summary>
        private static Mesg CreateVideoSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("VideoSettings", 218);

            index = 0;
            mesg.SetField(new Field("Resolution", 0, 2, 1, 0, "", false, Profile.Type.VideoResolution));
            index++;

            mesg.SetField(new Field("Overlay", 1, 134, 1, 0, "", false, Profile.Type.VideoOverlayBits));
            index++;

            mesg.SetField(new Field("AutoRecordOnStartup", 2, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }

        /// <summary>
        /// Uses message number 222 and begins with MessageIndex at 254, so several alarm entries
        /// can be told apart.
        /// </summary>
        private static Mesg CreateAlarmSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("AlarmSettings", 222);

            index = 0;
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));
            index++;

            mesg.SetField(new Field("Time", 0, 132, 1, 0, "", false, Profile.Type.Uint16));
            index++;

            // Days uses base code 140 with the AlarmDaysSet profile type, the same base code
            // AntChannelId uses in the sensor profile.
            mesg.SetField(new Field("Days", 1, 140, 1, 0, "", false, Profile.Type.AlarmDaysSet));
            index++;

            mesg.SetField(new Field("Enabled", 2, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Sound", 3, 0, 1, 0, "", false, Profile.Type.Tone));
            index++;

            mesg.SetField(new Field("Backlight", 4, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Id", 5, 134, 1, 0, "", false, Profile.Type.Uint32));
            index++;

            mesg.SetField(new Field("AlarmMesg", 6, 7, 1, 0, "", false, Profile.Type.String));
            index++;

            mesg.SetField(new Field("SnoozeCount", 7, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            return mesg;
        }
        /// <summary>
        /// Uses message number 230. Its crank length field shares the scale and offset of
        /// SensorProfile's CrankLength, so both decode the same raw value to the same millimetres.
        /// </summary>
        private static Mesg CreateVectorSettingsMesg()
        {
            ushort index;
            Mesg mesg = new Mesg("VectorSettings", 230);

            index = 0;
            // LeftAntId and RightAntId use base code 140 with the Uint32z profile type.
            mesg.SetField(new Field("LeftAntId", 0, 140, 1, 0, "", false, Profile.Type.Uint32z));
            index++;

            mesg.SetField(new Field("RightAntId", 1, 140, 1, 0, "", false, Profile.Type.Uint32z));
            index++;

            // Scale 32768 means a raw 32768 reads as 1.0 and a raw 16384 reads as 0.5.
            mesg.SetField(new Field("LeftScaleFactor", 2, 132, 32768, 0, "", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("RightScaleFactor", 3, 132, 32768, 0, "", false, Profile.Type.Uint16));
            index++;

            mesg.SetField(new Field("PowerPhaseThreshold", 4, 2, 1, 0, "%", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("RiderPositionThresholdTime", 5, 2, 1, 0, "seconds", false, Profile.Type.Uint8));
            index++;

            // Scale 2 with offset −110 decodes a raw 130 as 130 / 2 + 110 = 175 mm, matching the
            // sensor profile's CrankLength.
            mesg.SetField(new Field("Cranklength", 6, 2, 2, -110, "mm", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("Logging", 7, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("LoggingConfig", 8, 2, 1, 0, "", false, Profile.Type.Uint8));
            index++;

            mesg.SetField(new Field("TePsEnabled", 9, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("CyclingDynamicsEnabled", 10, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("AutoZeroOffsetEnabled", 11, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("BleCyclingPowerEnabled", 12, 0, 1, 0, "", false, Profile.Type.Bool));
            index++;

            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));
            index++;

            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));
            index++;

            // Returns the finished definition, ending with Checksum and Pad like every other
            // message in this file.
            return mesg;
        }
    }
}

/*
 * Builds the FIT profile definitions for calibration, temperature-calibration, swim-debug,
 * activity, CSV and research-log messages. Each private static factory creates a new Mesg from a
 * name and a message number. It then registers Field definitions in a fixed order, giving each a
 * field number, a base-type code, a scale, an offset, units and a profile type. The factories
 * share no state. A local counter tracks where the last field landed in FieldsList, so components
 * and subfields can be attached by position. Every message here ends with a Checksum field (252)
 * followed by a Pad field (251).
 */
using System;
namespace Dynastream.Fit
{
        /// <summary>
        /// Implements the profile.xls messages.
        /// </summary>
        public static partial class Profile
        {
            /// <summary>
            /// Defines message 107 with MessageIndex at field number 254, then fields 0 through 17.
            /// The third Field argument is a base-type code that pairs consistently with the
            /// profile type throughout this file: 132 with Uint16, 134 with Uint32, 131 with
            /// Sint16, 2 with Uint8, 0 with enum-like types, 13 with Byte. Scale and offset follow
            /// the FIT rule value = raw / scale - offset.
            /// </summary>
            private static Mesg CreateBridgeInterCalMesg()
            {
                // Counts the fields added so far. It only matters where a later line indexes
                // FieldsList with it, which this method never does.
                ushort messageIndex;
                Mesg mesg = new Mesg("BridgeInterCal", 107);
                #region Fields
                messageIndex = 0;

                // MessageIndex uses field number 254 here; BridgeInterCalBin and
                // SpindleForceSelfCheck put their MessageIndex at number 0 instead, so lookups by
                // number differ between them.
                mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));

                messageIndex++;
                // Force is an unsigned 32-bit value scaled by 16, so raw 160 reads as 10.0 and the
                // smallest step is 1/16.
                mesg.SetField(new Field("Force", 0, 134, 16, 0, "", false, Profile.Type.Uint32));

                messageIndex++;
                mesg.SetField(new Field("Pco", 1, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                // Temperature here has scale 1, so its raw value is the reading; the BridgeCal
                // Temperature also uses scale 1, while SpindleTemperatureData scales it by 16.
                mesg.SetField(new Field("Temperature", 2, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Offset", 3, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // Scale 16384 on a signed 16-bit value gives a range of about -2.0 to +2.0; raw
                // 8192 reads as 0.5. Gain below uses the same encoding.
                mesg.SetField(new Field("XSens", 4, 131, 16384, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Gain", 5, 131, 16384, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Magnitude", 6, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // MagVar uses scale 1 while its neighbours MagMin and MagMax use 16, so the three
                // are not in the same units of raw count.
                mesg.SetField(new Field("MagVar", 7, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("MagMin", 8, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("MagMax", 9, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("AvgMagError", 10, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("AdbOffset", 11, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("VexOffsetOld", 12, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // GRange is a single unsigned byte at scale 1, so the raw byte 0 to 255 is the
                // value.
                mesg.SetField(new Field("GRange", 13, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("VexOffset", 14, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("XAmplitude", 15, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("XOffset", 16, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Bias", 17, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // The Checksum (252) and Pad (251) pair closes every message definition in this
                // file, always in this order.
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 108. It reuses several BridgeInterCal names (Force, Pco,
            /// Temperature, Offset, XSens, Gain, VexOffset, GRange) but at different field numbers
            /// from Offset on, so fields must be matched by number, not by name, across the two
            /// messages.
            /// </summary>
            private static Mesg CreateBridgeCalMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("BridgeCal", 108);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("Force", 0, 134, 16, 0, "", false, Profile.Type.Uint32));

                messageIndex++;
                mesg.SetField(new Field("Pco", 1, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Temperature", 2, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("TempSlope", 3, 131, 1, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                // Handedness carries base code 0 with the Side profile type. Code 0 appears with
                // every enum-like type in this file: Side, SpindleTemperatureCalOption,
                // VectorCommand, SwimDebugEventType and SwimStroke.
                mesg.SetField(new Field("Handedness", 4, 0, 1, 0, "", false, Profile.Type.Side));

                messageIndex++;
                mesg.SetField(new Field("Offset", 5, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("XSens", 6, 131, 16384, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Gain", 7, 131, 16384, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                // Scale 32768 on a signed 16-bit value maps raw -32768..32767 to -1.0..about
                // 0.99997, so AdbMatrix can never reach +1.0 exactly.
                mesg.SetField(new Field("AdbMatrix", 8, 131, 32768, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Correction", 9, 131, 16384, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                // DbSlope is unsigned at scale 4096: raw 4096 reads as 1.0 and the maximum raw
                // 65535 reads as about 16.0.
                mesg.SetField(new Field("DbSlope", 10, 132, 4096, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("DbOffset", 11, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("VexOffset", 12, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("GRange", 13, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Xb", 14, 131, 16384, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                // Xm uses scale 16777216, which is 2 to the 24th, on a signed 16-bit value, so its
                // whole range is only about plus or minus 0.00195 and raw 1 is 2 to the -24th.
                mesg.SetField(new Field("Xm", 15, 131, 16777216, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("PedalWeight", 16, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("PedalPco", 17, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Mag", 18, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // OffsetSlope shares the 16384 scale of XSens, Gain, Correction and Xb: about -2.0
                // to +2.0 with 1/16384 resolution.
                mesg.SetField(new Field("OffsetSlope", 19, 131, 16384, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 110 with one unsigned byte and one enum option before the trailer
            /// fields.
            /// </summary>
            private static Mesg CreateSpindleEnterTemperatureCalModeMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("SpindleEnterTemperatureCalMode", 110);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("FlashKey", 0, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                // Option is typed by SpindleTemperatureCalOption with base code 0, so its raw byte
                // is read through that type rather than as a number.
                mesg.SetField(new Field("Option", 1, 0, 1, 0, "", false, Profile.Type.SpindleTemperatureCalOption));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 111, whose only payload is the enum Id typed by VectorCommand.
            /// </summary>
            private static Mesg CreateVectorCommandMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("VectorCommand", 111);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("Id", 0, 0, 1, 0, "", false, Profile.Type.VectorCommand));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 112: an indexed record at MessageIndex 254, with bridge,
            /// accelerometer, excitation and temperature readings.
            /// </summary>
            private static Mesg CreateSpindleTemperatureDataMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("SpindleTemperatureData", 112);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Profile.Type.MessageIndex));

                messageIndex++;
                mesg.SetField(new Field("Bridge", 0, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // Accel is unsigned 32-bit at scale 256: raw 512 reads as 2.0, with 1/256
                // resolution.
                mesg.SetField(new Field("Accel", 1, 134, 256, 0, "", false, Profile.Type.Uint32));

                messageIndex++;
                mesg.SetField(new Field("Vex", 2, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // Temperature here is scaled by 16, so raw 400 reads as 25.0.
                mesg.SetField(new Field("Temperature", 3, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 115 with two unsigned 16-bit counts at scale 1, the same layout as
            /// message 117 below.
            /// </summary>
            private static Mesg CreateBridgeTempCalVexMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("BridgeTempCalVex", 115);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("VexStartOffset", 0, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("NumPoints", 1, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 116: an Offset scaled by 16 plus a one-byte sample count.
            /// </summary>
            private static Mesg CreateBridgeTempCalMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("BridgeTempCal", 116);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("Offset", 0, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // NumSamples is an unsigned byte, so it cannot exceed 255, while the NumSamples in
                // message 120 is 16-bit.
                mesg.SetField(new Field("NumSamples", 1, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 117. It has the same two-field shape as message 115, but its first
            /// field is a temperature start offset rather than an excitation one.
            /// </summary>
            private static Mesg CreateAccelTempCalTempMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("AccelTempCalTemp", 117);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("TempStartOffset", 0, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("NumPoints", 1, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 118, mixing single-byte variance and delta values with a 32-bit
            /// Offset.
            /// </summary>
            private static Mesg CreateAccelTempCalMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("AccelTempCal", 118);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("TemperatureVariance", 0, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("TemperatureDelta", 1, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                // Offset is unsigned 32-bit at scale 16, so raw 32 reads as 2.0.
                mesg.SetField(new Field("Offset", 2, 134, 16, 0, "", false, Profile.Type.Uint32));

                messageIndex++;
                mesg.SetField(new Field("OffsetVariance", 3, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("OffsetDelta", 4, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 119. ErrorCode and State are raw 16-bit values at scale 1; the six
            /// temperature fields share scale 32.
            /// </summary>
            private static Mesg CreateTempCalErrorMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("TempCalError", 119);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("ErrorCode", 0, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // Temperatures here are unsigned at scale 32: raw 800 reads as 25.0, and the
                // ceiling is 65535 / 32, about 2048.0. None of them can hold a negative value.
                mesg.SetField(new Field("MinTemp", 1, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("MaxTemp", 2, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("InitTemp", 3, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("RiseTemp", 4, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("StartTemp", 5, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("StopTemp", 6, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("State", 7, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 120, where temperature fields at scale 32 alternate with excitation
            /// fields at scale 1, so each pair holds a start, end or converge point.
            /// </summary>
            private static Mesg CreateBridgeTempCalConvergenceMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("BridgeTempCalConvergence", 120);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("TempStart", 0, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("VexStart", 1, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("TempEnd", 2, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("VexEnd", 3, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("TempConverge", 4, 132, 32, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("VexConverge", 5, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // OffsetDiff is the only signed field in this message; at scale 16, raw -48 reads
                // as -3.0.
                mesg.SetField(new Field("OffsetDiff", 6, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("NumSamples", 7, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 89. It is the only factory here that attaches both a component and
            /// subfields, so its counters must stay in step with the order of SetField and
            /// subfields.Add calls.
            /// </summary>
            private static Mesg CreateSwimDebugEventMesg()
            {
                ushort messageIndex;
                // Counts the subfields added to Data, so each AddMap lands on the subfield just
                // appended.
                ushort subfieldIndex;
                Mesg mesg = new Mesg("SwimDebugEvent", 89);
                #region Fields
                // Unlike most factories, this counter is read below. When it is used it must equal
                // the FieldsList position of the field just set, so every SetField must be
                // followed by exactly one increment.
                messageIndex = 0;

                // Timestamp takes field number 253 with a 32-bit base code and the DateTime
                // profile type.
                mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));

                messageIndex++;
                mesg.SetField(new Field("Type", 0, 0, 1, 0, "", false, Profile.Type.SwimDebugEventType));

                messageIndex++;
                // FractionalTimestamp is unsigned 16-bit at scale 32768 in seconds: raw 16384
                // reads as 0.5 s, and the maximum is just under 2 s.
                mesg.SetField(new Field("FractionalTimestamp", 1, 132, 32768, 0, "s", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("ActualEventTimestamp", 2, 134, 1, 0, "", false, Profile.Type.DateTime));

                messageIndex++;
                mesg.SetField(new Field("ActualEventFractionalTimestamp", 3, 132, 32768, 0, "s", false, Profile.Type.Uint16));

                messageIndex++;
                // Data8 is the sixth field set, so messageIndex is 5 here and the next line
                // reaches it through FieldsList[5].
                mesg.SetField(new Field("Data8", 4, 13, 1, 0, "", false, Profile.Type.Byte));
                // The component sends 8 bits of Data8 into field number 5 (Data) at scale 1 and
                // offset 0, so a Data8 byte of 200 gives Data the value 200.
                mesg.FieldsList[messageIndex].components.Add(new FieldComponent(5, false, 8, 1, 0));

                messageIndex++;
                // Data is the seventh field, at FieldsList[6]. The subfields below all attach to
                // it through that index.
                mesg.SetField(new Field("Data", 5, 134, 1, 0, "", false, Profile.Type.Uint32));
                // Starts at 0 because Data has no subfields before this line.
                subfieldIndex = 0;
                // PoolLength reads Data as an unsigned byte in metres. Its map pairs reference
                // field 0, the Type field, with value 17, which under FIT selects this
                // interpretation when Type equals 17.
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("PoolLength", 2, 1, 0, "m")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 17);

                subfieldIndex++;
                // The remaining subfields all reuse the 32-bit code at scale 1 with no units,
                // differing only in the Type value they map to. They are added as 20, 19 and then
                // 21 through 27. The list order is addition order, not numeric order, so
                // subfieldIndex, not the Type value, locates each one.
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("TurnScore", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 20);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("CoreIndex", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 19);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("StrokeCountX", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 21);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("StrokeCountY", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 22);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("PushoffIndex", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 23);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("XzYPowerRatio", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 24);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("Power3d", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 25);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("Power1dRatios", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 26);

                subfieldIndex++;
                mesg.FieldsList[messageIndex].subfields.Add(new Subfield("LastCrossRatio", 134, 1, 0, "")); mesg.FieldsList[messageIndex].subfields[subfieldIndex].AddMap(0, 27);

                // After this increment subfieldIndex is 10, matching the ten subfields attached to
                // Data.
                subfieldIndex++;

                // Moves the counter past Data so the trailer fields keep the count consistent with
                // FieldsList.
                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 57, the one message in this file whose fields mostly carry physical
            /// units such as metres, bpm, rpm and watts.
            /// </summary>
            private static Mesg CreateActivityDataMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("ActivityData", 57);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("DeviceIndex", 0, 2, 1, 0, "", false, Profile.Type.DeviceIndex));

                messageIndex++;
                // Latitude and longitude are signed 32-bit values in semicircles at scale 1, so
                // they are stored as raw integers with no scaling.
                mesg.SetField(new Field("PositionLat", 1, 133, 1, 0, "semicircles", false, Profile.Type.Sint32));

                messageIndex++;
                mesg.SetField(new Field("PositionLong", 2, 133, 1, 0, "semicircles", false, Profile.Type.Sint32));

                messageIndex++;
                // Altitude uses scale 5 and offset 500. Raw 3000 gives 3000 / 5 - 500 = 100 m; raw
                // 0 gives -500 m, the lowest representable altitude.
                mesg.SetField(new Field("Altitude", 3, 132, 5, 500, "m", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("HeartRate", 4, 2, 1, 0, "bpm", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Calories", 5, 2, 1, 0, "kcal", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Cadence", 6, 2, 1, 0, "rpm", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Cycles", 7, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                // CycleLength packs metres into one byte at scale 100, so its range is 0 to 2.55 m
                // in 0.01 m steps.
                mesg.SetField(new Field("CycleLength", 8, 2, 100, 0, "m", false, Profile.Type.Uint8));

                messageIndex++;
                // Speed at scale 1000: raw 2500 reads as 2.5 m/s, and the unsigned 16-bit maximum
                // is about 65.5 m/s.
                mesg.SetField(new Field("Speed", 9, 132, 1000, 0, "m/s", false, Profile.Type.Uint16));

                messageIndex++;
                // Distance here is only 16-bit at scale 100, so it tops out near 655.35 m.
                mesg.SetField(new Field("Distance", 10, 132, 100, 0, "m", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Power", 11, 132, 1, 0, "watts", false, Profile.Type.Uint16));

                messageIndex++;
                // Grade is signed at scale 100, so raw -150 reads as -1.5 %.
                mesg.SetField(new Field("Grade", 12, 131, 100, 0, "%", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Resistance", 13, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                // Temperature uses base code 1 with Sint8 at scale 1, limiting it to whole degrees
                // from -128 to 127 C.
                mesg.SetField(new Field("Temperature", 14, 1, 1, 0, "C", false, Profile.Type.Sint8));

                messageIndex++;
                mesg.SetField(new Field("SwimStroke", 15, 0, 1, 0, "", false, Profile.Type.SwimStroke));

                messageIndex++;
                // Latency at scale 100 in seconds: raw 25 reads as 0.25 s.
                mesg.SetField(new Field("Latency", 16, 132, 100, 0, "s", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 125, a timestamped tag/value record that expands a coarse
            /// 1/256-second time into FractionalTimestamp.
            /// </summary>
            private static Mesg CreateDebugTagValueMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("DebugTagValue", 125);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Profile.Type.DateTime));

                messageIndex++;
                // Time256 is the second field set, so messageIndex is 1 when the component is
                // attached.
                mesg.SetField(new Field("Time256", 0, 2, 256, 0, "s", false, Profile.Type.Uint8));
                // The component sends Time256's 8 bits to field 3 (FractionalTimestamp) at scale
                // 256. Raw 128 means 0.5 s, which FractionalTimestamp at scale 32768 holds as raw
                // 16384.
                mesg.FieldsList[messageIndex].components.Add(new FieldComponent(3, false, 8, 256, 0));

                messageIndex++;
                mesg.SetField(new Field("TagId", 1, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("TagValue", 2, 132, 1, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("FractionalTimestamp", 3, 132, 32768, 0, "s", false, Profile.Type.Uint16));

                messageIndex++;
                // DeviceIndex is a single byte with base code 2, the same encoding ActivityData
                // uses for its DeviceIndex.
                mesg.SetField(new Field("DeviceIndex", 4, 2, 1, 0, "", false, Profile.Type.DeviceIndex));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 134: a column number and a column name, the name using base code 7
            /// with the String profile type.
            /// </summary>
            private static Mesg CreateCsvInfoMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("CsvInfo", 134);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("ColIndex", 0, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("ColName", 1, 7, 1, 0, "", false, Profile.Type.String));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 133. It uses the same ColIndex field number 0 as message 134, and
            /// adds a timestamp and a string ColValue, so rows can be matched to column names by
            /// index.
            /// </summary>
            private static Mesg CreateCsvDataMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("CsvData", 133);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Profile.Type.DateTime));

                messageIndex++;
                mesg.SetField(new Field("ColIndex", 0, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("ColValue", 1, 7, 1, 0, "", false, Profile.Type.String));

                messageIndex++;
                mesg.SetField(new Field("FractionalTimestamp", 2, 132, 32768, 0, "s", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 126, whose only payload is the one-byte FlashKey, encoded like the
            /// FlashKey of message 110.
            /// </summary>
            private static Mesg CreateSaveOffsetsMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("SaveOffsets", 126);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("FlashKey", 0, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 135. Its MessageIndex sits at field number 0, so Bridge takes number
            /// 1, unlike messages that reserve 254 for the index.
            /// </summary>
            private static Mesg CreateBridgeInterCalBinMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("BridgeInterCalBin", 135);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("MessageIndex", 0, 132, 1, 0, "", false, Profile.Type.MessageIndex));

                messageIndex++;
                // Bridge is unsigned at scale 16, the same encoding as Bridge in message 112.
                mesg.SetField(new Field("Bridge", 1, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 136: force and pedal-centre statistics, again with MessageIndex at
            /// field number 0.
            /// </summary>
            private static Mesg CreateSpindleForceSelfCheckMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("SpindleForceSelfCheck", 136);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("MessageIndex", 0, 132, 1, 0, "", false, Profile.Type.MessageIndex));

                messageIndex++;
                mesg.SetField(new Field("Force", 1, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // Error average, minimum and maximum are signed at scale 16, since errors can be
                // negative; the variance fields are unsigned because a variance cannot be.
                mesg.SetField(new Field("ForceErrorAvg", 2, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("ForceErrorMin", 3, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("ForceErrorMax", 4, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("ForceErrorVar", 5, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Pco", 6, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("PcoErrorAvg", 7, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("PcoErrorMin", 8, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("PcoErrorMax", 9, 131, 16, 0, "", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("PcoErrorVar", 10, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                // The two fraction fields are unsigned at scale 16, so raw 8 reads as 0.5.
                mesg.SetField(new Field("ForceErrorFraction", 11, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("PcoErrorFraction", 12, 132, 16, 0, "", false, Profile.Type.Uint16));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
            /// <summary>
            /// Defines message 146: timestamped force, acceleration and pedal-centre samples with a
            /// cycle counter.
            /// </summary>
            private static Mesg CreateVectorResearchLogMesg()
            {
                ushort messageIndex;
                Mesg mesg = new Mesg("VectorResearchLog", 146);
                #region Fields
                messageIndex = 0;

                mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Profile.Type.DateTime));

                messageIndex++;
                mesg.SetField(new Field("Time256", 0, 2, 256, 0, "s", false, Profile.Type.Uint8));
                // Time256 is given a component into field 4 (FractionalTimestamp) with a scale of
                // 256 and a bit count of 8, taken from the FieldComponent arguments.
                mesg.FieldsList[messageIndex].components.Add(new FieldComponent(4, false, 8, 256, 0));

                messageIndex++;
                // Force is signed in newtons at scale 16: raw -32 reads as -2.0 N.
                mesg.SetField(new Field("Force", 1, 131, 16, 0, "N", false, Profile.Type.Sint16));

                messageIndex++;
                // Accel at scale 256 on a signed 16-bit value limits it to about plus or minus 128
                // m/s^2.
                mesg.SetField(new Field("Accel", 2, 131, 256, 0, "m/s^2", false, Profile.Type.Sint16));

                messageIndex++;
                mesg.SetField(new Field("Pco", 3, 131, 16, 0, "mm", false, Profile.Type.Sint16));

                messageIndex++;
                // This is the target of the Time256 component above. Values arriving through it
                // resolve only to 1/256 s, although the field itself holds 1/32768 s steps.
                mesg.SetField(new Field("FractionalTimestamp", 4, 132, 32768, 0, "s", false, Profile.Type.Uint16));

                messageIndex++;
                // CycleCount is a single unsigned byte, so it holds 0 to 255.
                mesg.SetField(new Field("CycleCount", 5, 2, 1, 0, "", false, Profile.Type.Uint8));

                messageIndex++;
                mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

                messageIndex++;
                mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

                messageIndex++;
                #endregion
                return mesg;
            }
        }
}

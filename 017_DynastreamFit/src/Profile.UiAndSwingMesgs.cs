/*
 * Builds the definitions of thirteen FIT message types inside the partial Profile class: bike
 * radar data, a family of UI question, option, comment and response messages, personal records,
 * glucose time-of-day alerts, and golf swing, path and club data. Each private static creator
 * makes a new Mesg from a name and a message number. It then adds one Field per field number in a
 * fixed order and ends with Checksum (252) and Pad (251). A local counter i tracks the position in
 * FieldsList of the field just set, so components and subfields can be attached to it.
 * PersonalRecord also uses a second counter j for subfields. The creators share no state and can
 * be called in any order.
 */
using System;

namespace Dynastream.Fit
{
public static partial class Profile
{
    #region CreateMesg
    /// <summary>
    /// Defines message 214. Five kinds of per-target data (threat level, threat side, range, speed
    /// and id) each come with a packed field whose components unpack into the four per-target
    /// fields; Time256 likewise feeds FractionalTimestamp. Positions in FieldsList differ from
    /// field numbers: Timestamp, number 253, sits at position 0, so Time256, number 0, sits at
    /// position 1 and is reached as FieldsList[1].
    /// </summary>
    private static Mesg CreateBikeRadarDataMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("BikeRadarData", 214);

       // i must equal the FieldsList position of the field most recently set, because every later
       // FieldsList[i] depends on it. Adding, removing or moving a SetField call without its
       // matching i++ would attach components to the wrong field.
       i = 0;
       mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "", false, Type.DateTime));

         i++;
       mesg.SetField(new Field("Time256", 0, 2, 256.0, 0.0, "s", false, Type.Uint8));
       // Time256 expands into field 1, FractionalTimestamp, as an 8-bit component with scale 256.
       // Under the FIT rule of dividing a stored value by its scale, a raw 128 means 0.5 s, which
       // FractionalTimestamp, with scale 32768, holds as 16384.
       mesg.FieldsList[i].components.Add(new FieldComponent(1, false, 8, 256.0, 0.0));

         i++;
       mesg.SetField(new Field("FractionalTimestamp", 1, 132, 32768.0, 0.0, "s", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("Targets", 2, 10, 1.0, 0.0, "", false, Type.RadarTargets));

         i++;
       mesg.SetField(new Field("ThreatLevelTarget1", 3, 2, 1.0, 0.0, "", false, Type.RadarThreatLevel));

         i++;
       mesg.SetField(new Field("ThreatLevelTarget2", 4, 2, 1.0, 0.0, "", false, Type.RadarThreatLevel));

         i++;
       mesg.SetField(new Field("ThreatLevelTarget3", 5, 2, 1.0, 0.0, "", false, Type.RadarThreatLevel));

         i++;
       mesg.SetField(new Field("ThreatLevelTarget4", 6, 2, 1.0, 0.0, "", false, Type.RadarThreatLevel));

         i++;
       mesg.SetField(new Field("ThreatLevel", 7, 2, 1.0, 0.0, "", false, Type.Uint8));
       // ThreatLevel is one 8-bit value whose four 2-bit components go, in this order, to fields 3
       // to 6, ThreatLevelTarget1 to 4. Four components of 2 bits fill the 8 bits exactly.
       mesg.FieldsList[i].components.Add(new FieldComponent(3, false, 2, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(4, false, 2, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(5, false, 2, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(6, false, 2, 1.0, 0.0));

         i++;
       mesg.SetField(new Field("ThreatSideTarget1", 8, 2, 1.0, 0.0, "", false, Type.RadarThreatSide));

         i++;
       mesg.SetField(new Field("ThreatSideTarget2", 9, 2, 1.0, 0.0, "", false, Type.RadarThreatSide));

         i++;
       mesg.SetField(new Field("ThreatSideTarget3", 10, 2, 1.0, 0.0, "", false, Type.RadarThreatSide));

         i++;
       mesg.SetField(new Field("ThreatSideTarget4", 11, 2, 1.0, 0.0, "", false, Type.RadarThreatSide));

         i++;
       mesg.SetField(new Field("ThreatSide", 12, 2, 1.0, 0.0, "", false, Type.Uint8));
       // Same packing as ThreatLevel: four 2-bit components, here feeding fields 8 to 11, the
       // per-target threat sides.
       mesg.FieldsList[i].components.Add(new FieldComponent(8, false, 2, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(9, false, 2, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(10, false, 2, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(11, false, 2, 1.0, 0.0));

         i++;
       // Scale 1000 with unit m holds a range in thousandths of a metre, so 31.25 m is a raw
       // 31250.
       mesg.SetField(new Field("RangeTarget1", 13, 134, 1000.0, 0.0, "m", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("RangeTarget2", 14, 134, 1000.0, 0.0, "m", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("RangeTarget3", 15, 134, 1000.0, 0.0, "m", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("RangeTarget4", 16, 134, 1000.0, 0.0, "m", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("TargetRange", 17, 13, 1.0, 0.0, "", false, Type.Byte));
       // TargetRange packs four 6-bit ranges, 24 bits in all, for fields 13 to 16. Each
       // component's scale is about 0.32, so a 6-bit raw 10 means 10 / 0.32 = 31.25 m, which
       // RangeTarget1 stores as 31250. The largest 6-bit value, 63, gives about 196.9 m.
       mesg.FieldsList[i].components.Add(new FieldComponent(13, false, 6, 0.319999993, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(14, false, 6, 0.319999993, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(15, false, 6, 0.319999993, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(16, false, 6, 0.319999993, 0.0));

         i++;
       // Scale 100 holds speed in hundredths of a metre per second, and the Uint16 width caps it
       // at 655.35 m/s.
       mesg.SetField(new Field("SpeedTarget1", 18, 132, 100.0, 0.0, "m/s", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("SpeedTarget2", 19, 132, 100.0, 0.0, "m/s", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("SpeedTarget3", 20, 132, 100.0, 0.0, "m/s", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("SpeedTarget4", 21, 132, 100.0, 0.0, "m/s", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("TargetSpeed", 22, 132, 1.0, 0.0, "", false, Type.Uint16));
       // TargetSpeed packs four 4-bit speeds into its 16 bits for fields 18 to 21. With a scale of
       // 0.328947365, a raw 5 means 5 / 0.328947365 = 15.2 m/s, which SpeedTarget1, with scale
       // 100, holds as 1520. The 4-bit maximum, 15, gives 45.6 m/s.
       mesg.FieldsList[i].components.Add(new FieldComponent(18, false, 4, 0.328947365, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(19, false, 4, 0.328947365, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(20, false, 4, 0.328947365, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(21, false, 4, 0.328947365, 0.0));

         i++;
       mesg.SetField(new Field("IdTarget1", 23, 2, 1.0, 0.0, "", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("IdTarget2", 24, 2, 1.0, 0.0, "", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("IdTarget3", 25, 2, 1.0, 0.0, "", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("IdTarget4", 26, 2, 1.0, 0.0, "", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("TargetId", 27, 2, 1.0, 0.0, "", false, Type.Uint8));
       // Each 8-bit component has scale 1, so a target id passes to fields 23 to 26 unchanged.
       mesg.FieldsList[i].components.Add(new FieldComponent(23, false, 8, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(24, false, 8, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(25, false, 8, 1.0, 0.0));
       mesg.FieldsList[i].components.Add(new FieldComponent(26, false, 8, 1.0, 0.0));

         i++;
       // Every message built in this file closes with Checksum, field 252, and Pad, field 251.
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 66. It holds the question text and units as strings, a Question-typed kind,
    /// Uint32 Min and Max with a Uint8 Decimals count, and two Uint16 group numbers. Every scale is
    /// 1 and every offset 0, so stored values are read as they are.
    /// </summary>
    private static Mesg CreateUiQuestionMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("UiQuestion", 66);

       i = 0;
       // MessageIndex uses field number 254 here, as it does in UiBarGraphOption, UiComment,
       // UiResponseOption and PersonalRecord.
       mesg.SetField(new Field("MessageIndex", 254, 132, 1.0, 0.0, "", false, Type.MessageIndex));

         i++;
       mesg.SetField(new Field("Text", 0, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("Type", 1, 0, 1.0, 0.0, "", false, Type.Question));

         i++;
       mesg.SetField(new Field("Min", 2, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("Max", 3, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("Units", 4, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("Decimals", 5, 2, 1.0, 0.0, "", false, Type.Uint8));

         i++;
       // ResponseOptionGroup and ResponseBarGraphGroup are Uint16, the same width as the Group
       // field of UiResponseOption and UiBarGraphOption.
       mesg.SetField(new Field("ResponseOptionGroup", 6, 132, 1.0, 0.0, "", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("ResponseBarGraphGroup", 7, 132, 1.0, 0.0, "", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 77, one bar-graph entry: a Uint16 group, a text label and a Uint32 value,
    /// all unscaled.
    /// </summary>
    private static Mesg CreateUiBarGraphOptionMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("UiBarGraphOption", 77);

       i = 0;
       mesg.SetField(new Field("MessageIndex", 254, 132, 1.0, 0.0, "", false, Type.MessageIndex));

         i++;
       mesg.SetField(new Field("Group", 0, 132, 1.0, 0.0, "", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("Text", 1, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("Value", 2, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 75, a MessageIndex together with a single text string.
    /// </summary>
    private static Mesg CreateUiCommentMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("UiComment", 75);

       i = 0;
       mesg.SetField(new Field("MessageIndex", 254, 132, 1.0, 0.0, "", false, Type.MessageIndex));

         i++;
       mesg.SetField(new Field("Text", 0, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 67, one response option: a Uint16 group and its text.
    /// </summary>
    private static Mesg CreateUiResponseOptionMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("UiResponseOption", 67);

       i = 0;
       mesg.SetField(new Field("MessageIndex", 254, 132, 1.0, 0.0, "", false, Type.MessageIndex));

         i++;
       mesg.SetField(new Field("Group", 0, 132, 1.0, 0.0, "", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("Text", 1, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 68. It has a Uint16 QuestionIndex and gives the default response both as a
    /// Uint32 value and as a string. Unlike UiQuestion, it has no MessageIndex field.
    /// </summary>
    private static Mesg CreateUiActiveQuestionMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("UiActiveQuestion", 68);

       i = 0;
       mesg.SetField(new Field("QuestionIndex", 0, 132, 1.0, 0.0, "", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("ResponseValueDefault", 1, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("ResponseStringDefault", 2, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 76: a Uint16 CommentIndex with a Uint32 value and a Uint8 decimals count,
    /// all unscaled.
    /// </summary>
    private static Mesg CreateUiActiveCommentMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("UiActiveComment", 76);

       i = 0;
       mesg.SetField(new Field("CommentIndex", 0, 132, 1.0, 0.0, "", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("CommentValue", 1, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("CommentDecimals", 2, 2, 1.0, 0.0, "", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 69. Its field numbers 0 to 2 and their types match UiActiveQuestion's, but
    /// here they hold a response rather than defaults.
    /// </summary>
    private static Mesg CreateUiResponseMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("UiResponse", 69);

       i = 0;
       mesg.SetField(new Field("QuestionIndex", 0, 132, 1.0, 0.0, "", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("ResponseValue", 1, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("ResponseString", 2, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 114. Duration, ToleranceMin, ToleranceMax, Result and ResultMin are plain
    /// Uint32 fields whose subfields give them a unit and scale chosen by the value of Category. j
    /// counts the subfields of the current field and is reset to 0 before each field, so
    /// subfields[j] is always the subfield just added.
    /// </summary>
    private static Mesg CreatePersonalRecordMesg()
    {
       ushort i, j;
       Mesg mesg = new Mesg("PersonalRecord", 114);

       i = 0;
       mesg.SetField(new Field("MessageIndex", 254, 132, 1.0, 0.0, "", false, Type.MessageIndex));

         i++;
       mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "", false, Type.DateTime));

         i++;
       // Category, field number 0, is the reference field named by the first argument of every
       // AddMap(0, value) below.
       mesg.SetField(new Field("Category", 0, 132, 1.0, 0.0, "", false, Type.PersonalRecord));

         i++;
       mesg.SetField(new Field("Sport", 1, 0, 1.0, 0.0, "", false, Type.Sport));

         i++;
       mesg.SetField(new Field("Duration", 2, 134, 1.0, 0.0, "", false, Type.Uint32));
       j = 0;
       // DurationDistance applies when Category is 0 and, with scale 100, reads a raw 500000 as
       // 5000 m. Category 1, 2 or 3 selects DurationTime instead, where scale 1000 reads the same
       // raw value as 500 s.
       mesg.FieldsList[i].subfields.Add(new Subfield("DurationDistance", 134, 100, 0, "m"));
       // The maps go through subfields[j], so each AddMap must come after its subfield's Add and
       // before the next j++. Otherwise the Category values would land on the wrong subfield.
       mesg.FieldsList[i].subfields[j].AddMap(0, 0);
       j++;
       mesg.FieldsList[i].subfields.Add(new Subfield("DurationTime", 134, 1000, 0, "s"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 1);
       mesg.FieldsList[i].subfields[j].AddMap(0, 2);
       mesg.FieldsList[i].subfields[j].AddMap(0, 3);
       j++;

         i++;
       mesg.SetField(new Field("ToleranceMin", 3, 134, 1.0, 0.0, "", false, Type.Uint32));
       j = 0;
       // For ToleranceMin and ToleranceMax, only a Category of 0 selects a subfield. With scale
       // 100, a raw 250 is 2.5 m.
       mesg.FieldsList[i].subfields.Add(new Subfield("ToleranceMinDistance", 134, 100, 0, "m"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 0);
       j++;

         i++;
       mesg.SetField(new Field("ToleranceMax", 4, 134, 1.0, 0.0, "", false, Type.Uint32));
       j = 0;
       mesg.FieldsList[i].subfields.Add(new Subfield("ToleranceMaxDistance", 134, 100, 0, "m"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 0);
       j++;

         i++;
       mesg.SetField(new Field("Result", 5, 134, 1.0, 0.0, "", false, Type.Uint32));
       j = 0;
       // Result takes its meaning from Category: 0 gives a time in thousandths of a second, 1 a
       // distance in hundredths of a metre, 2 an ascent in metres and 3 a power in watts. A raw
       // 61500 is 61.5 s when Category is 0 but 615 m when it is 1. Here Category 0 maps to time,
       // whereas for Duration it maps to distance.
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultTime", 134, 1000, 0, "s"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 0);
       j++;
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultDistance", 134, 100, 0, "m"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 1);
       j++;
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultAscent", 134, 1, 0, "m"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 2);
       j++;
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultPower", 134, 1, 0, "watts"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 3);
       j++;

         i++;
       mesg.SetField(new Field("Flags", 6, 140, 1.0, 0.0, "", false, Type.PrFlags));

         i++;
       mesg.SetField(new Field("ResultMin", 7, 134, 1.0, 0.0, "", false, Type.Uint32));
       j = 0;
       // ResultMin repeats Result's four subfields, with the same Category values, scales and
       // units.
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultMinTime", 134, 1000, 0, "s"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 0);
       j++;
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultMinDistance", 134, 100, 0, "m"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 1);
       j++;
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultMinAscent", 134, 1, 0, "m"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 2);
       j++;
       mesg.FieldsList[i].subfields.Add(new Subfield("ResultMinPower", 134, 1, 0, "watts"));
       mesg.FieldsList[i].subfields[j].AddMap(0, 3);
       j++;

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 130, one time-of-day alert setting: a time into the day in seconds, rising
    /// and falling alert enums, and low and high levels in mg/dL as unscaled Uint16 values. It has
    /// neither a MessageIndex nor a Timestamp.
    /// </summary>
    private static Mesg CreateGlucoseTodAlertMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("GlucoseTodAlert", 130);

       i = 0;
       // AlertTime counts seconds into the day, so 3600 is one hour in.
       mesg.SetField(new Field("AlertTime", 0, 134, 1.0, 0.0, "s", false, Type.TimeIntoDay));

         i++;
       mesg.SetField(new Field("RisingAlert", 1, 0, 1.0, 0.0, "", false, Type.GlucoseRisingAlert));

         i++;
       mesg.SetField(new Field("FallingAlert", 2, 0, 1.0, 0.0, "", false, Type.GlucoseFallingAlert));

         i++;
       mesg.SetField(new Field("LowAlertLevel", 3, 132, 1.0, 0.0, "mg/dL", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("HighAlertLevel", 4, 132, 1.0, 0.0, "mg/dL", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 171, one golf swing. Times and speed use scale 1000, and angles use scale
    /// 10, held in signed fields wherever the value can be negative. No field number 6 is defined,
    /// so the numbers jump from 5 to 7.
    /// </summary>
    private static Mesg CreateSwingMetricsMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("SwingMetrics", 171);

       i = 0;
       mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Type.DateTime));

         i++;
       // With scale 1000, a swing speed of 45.2 m/s is a raw 45200.
       mesg.SetField(new Field("SwingSpeed", 0, 134, 1000.0, 0.0, "m/s", false, Type.Uint32));

         i++;
       // A raw 850 is 0.85 s, and the Uint16 width caps either swing time at 65.535 s.
       mesg.SetField(new Field("BackswingTime", 1, 132, 1000.0, 0.0, "s", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("DownswingTime", 2, 132, 1000.0, 0.0, "s", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("ShaftLeanAtAddress", 3, 131, 10.0, 0.0, "degrees", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("ShaftAngleAtAddress", 4, 132, 10.0, 0.0, "degrees", false, Type.Uint16));

         i++;
       // With scale 10 on a Sint16, a raw -25 is -2.5 degrees, and the range is ±3276.7 degrees.
       mesg.SetField(new Field("ClubPathAtImpact", 5, 131, 10.0, 0.0, "degrees", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("FaceAngleAtImpact", 7, 131, 10.0, 0.0, "degrees", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("AngleOfAttackAtImpact", 8, 131, 10.0, 0.0, "degrees", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("ClubLoftAtImpact", 9, 132, 10.0, 0.0, "degrees", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("ShaftLeanAtImpact", 10, 131, 10.0, 0.0, "degrees", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("ShaftAngleAtImpact", 11, 132, 10.0, 0.0, "degrees", false, Type.Uint16));

         i++;
       // With scale 10000, each front-vector part is held in ten-thousandths, so 0.7071 is a raw
       // 7071. The Sint16 width limits each part to ±3.2767.
       mesg.SetField(new Field("FrontVectorNorth", 12, 131, 10000.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("FrontVectorEast", 13, 131, 10000.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("FrontVectorGround", 14, 131, 10000.0, 0.0, "", false, Type.Sint16));

         i++;
       // ClubIdUpper and ClubIdLower appear here as fields 15 and 16, and in ClubInfo as fields 0
       // and 1, as the same pair of Uint32 values.
       mesg.SetField(new Field("ClubIdUpper", 15, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("ClubIdLower", 16, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       // LocalTimestamp, field 17, is kept apart from Timestamp, field 253, and uses the
       // LocalDateTime type.
       mesg.SetField(new Field("LocalTimestamp", 17, 134, 1.0, 0.0, "s", false, Type.LocalDateTime));

         i++;
       mesg.SetField(new Field("FaceToTargetAtImpact", 18, 131, 10.0, 0.0, "degrees", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("ClubLoftOffsetAtImpact", 19, 131, 10.0, 0.0, "degrees", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 172, a timestamped set of seven signed 16-bit values. Qx, Qy, Qz and Qs use
    /// scale 10000, so a raw 5000 is 0.5. Sx, Sy and Sz use scale 10, so the same raw 5000 is
    /// 500.0.
    /// </summary>
    private static Mesg CreateSwingPathMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("SwingPath", 172);

       i = 0;
       mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Type.DateTime));

         i++;
       mesg.SetField(new Field("Qx", 0, 131, 10000.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Qy", 1, 131, 10000.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Qz", 2, 131, 10000.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Qs", 3, 131, 10000.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Sx", 4, 131, 10.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Sy", 5, 131, 10.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Sz", 6, 131, 10.0, 0.0, "", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    /// <summary>
    /// Defines message 173, one golf club's settings and statistics. Distances use scale 100 in
    /// metres, so a raw 15050 is 150.5 m. Loft and lie also use scale 100, unlike SwingMetrics'
    /// ClubLoftAtImpact with scale 10, so a raw 1050 means 10.5 degrees here but 105.0 there.
    /// Percentages are unscaled Uint8 values from 0 to 255.
    /// </summary>
    private static Mesg CreateClubInfoMesg()
    {
       ushort i;
       Mesg mesg = new Mesg("ClubInfo", 173);

       i = 0;
       mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Type.DateTime));

         i++;
       mesg.SetField(new Field("ClubIdUpper", 0, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("ClubIdLower", 1, 134, 1.0, 0.0, "", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("ClubType", 2, 0, 1.0, 0.0, "", false, Type.GolfClub));

         i++;
       mesg.SetField(new Field("ClubNickname", 3, 7, 1.0, 0.0, "", false, Type.String));

         i++;
       mesg.SetField(new Field("ShaftFlex", 4, 0, 1.0, 0.0, "", false, Type.ShaftFlex));

         i++;
       // LengthOffset is signed, so negative offsets are representable; with scale 100, a raw -50
       // is -0.5 inches.
       mesg.SetField(new Field("LengthOffset", 5, 131, 100.0, 0.0, "inches", false, Type.Sint16));

         i++;
       mesg.SetField(new Field("ClubAverageDistance", 6, 134, 100.0, 0.0, "m", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("ClubAdviceDistance", 7, 134, 100.0, 0.0, "m", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("ClubLoft", 8, 132, 100.0, 0.0, "degrees", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("ClubLie", 9, 132, 100.0, 0.0, "degrees", false, Type.Uint16));

         i++;
       mesg.SetField(new Field("ClubDeletedState", 10, 0, 1.0, 0.0, "", false, Type.Bool));

         i++;
       mesg.SetField(new Field("FairwayHitPct", 11, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("FairwayMissLeftPct", 12, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("FairwayMissRightPct", 13, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("GreenHitPct", 14, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("GreenMissLeftPct", 15, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("GreenMissRightPct", 16, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("GreenMissLongPct", 17, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("GreenMissShortPct", 18, 2, 1.0, 0.0, "percent", false, Type.Uint8));

         i++;
       mesg.SetField(new Field("ClubMaximumDistance", 19, 134, 100.0, 0.0, "m", false, Type.Uint32));

         i++;
       mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Type.Checksum));

         i++;
       mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Type.Byte));

         i++;

       return mesg;
    }

    #endregion
}
}

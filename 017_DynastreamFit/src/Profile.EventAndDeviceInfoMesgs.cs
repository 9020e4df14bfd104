/*
 * Builds FIT profile definitions for six message types: events, data sources, navigation events,
 * device info, training files and a per-user physiological profile. Each private factory creates a
 * new Mesg with a name and global message number. It then registers that message's fields by field
 * number, giving each one a base-type code, scale, offset, units and profile type. Some fields
 * then get subfields, which are alternate readings chosen by the value of another field in the
 * same message. Others get components, which are bit slices expanded into other fields. The
 * factories share no state, and each uses a local counter to reach the field it has just added.
 */
using System;

namespace Dynastream.Fit
{   
    public static partial class Profile
    {       
        /// <summary>
        /// Event message 21 is the most involved one here. Field 3, Data, carries one named reading
        /// per Event value, and several of those readings split into other fields of this message.
        /// </summary>
        private static Mesg CreateEventMesg()
        {
            // messageCounter must equal the FieldsList index of the field just set, so that
            // components and subfields land on it. fieldCounter indexes that field's subfield
            // list. Adding a SetField without the matching increment would attach later subfields
            // to the wrong field.
            ushort messageCounter;
            ushort fieldCounter;
            Mesg mesg = new Mesg("Event", 21);

            messageCounter = 0;

            // Timestamp sits at list index 0 even though its field number is 253. List position
            // and field number are separate, so code that indexes FieldsList must count calls, not
            // field numbers.
            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Type.DateTime));


            messageCounter++; //1
            mesg.SetField(new Field("Event", 0, 0, 1, 0, "", false, Type.Event));

            messageCounter++; //2
            mesg.SetField(new Field("EventType", 1, 0, 1, 0, "", false, Type.EventType));

            messageCounter++; //3
            mesg.SetField(new Field("Data16", 2, 132, 1, 0, "", false, Type.Uint16));
            // Data16's component sends all 16 bits to field 3, Data. A short event value is
            // therefore also decoded as Data, and Data's subfield selection applies to it.
            mesg.FieldsList[messageCounter].components.Add(new FieldComponent(3, false, 16, 1, 0));

            messageCounter++; //4
            // Each subfield added below gives Data another reading. AddMap(0, v) selects it when
            // field 0, Event, holds v. With Event equal to 10, for example, Data is read as
            // CoursePointIndex with base-type code 132 instead of the default.
            mesg.SetField(new Field("Data", 3, 134, 1, 0, "", false, Type.Uint32));
            fieldCounter = 0;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("TimerTrigger", 0, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 0);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("CoursePointIndex", 132, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 10);
            fieldCounter++;
            // With scale 1000 and offset 0, a raw 3850 reads as 3.85 V. The speed readings below
            // use the same divisor, so a raw 2500 reads as 2.5 m/s.
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("BatteryLevel", 132, 1000, 0, "V"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 11);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("VirtualPartnerSpeed", 132, 1000, 0, "m/s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 12);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("HrHighAlert", 2, 1, 0, "bpm"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 13);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("HrLowAlert", 2, 1, 0, "bpm"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 14);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("SpeedHighAlert", 134, 1000, 0, "m/s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 15);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("SpeedLowAlert", 134, 1000, 0, "m/s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 16);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("CadHighAlert", 132, 1, 0, "rpm"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 17);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("CadLowAlert", 132, 1, 0, "rpm"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 18);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("PowerHighAlert", 132, 1, 0, "watts"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 19);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("PowerLowAlert", 132, 1, 0, "watts"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 20);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("TimeDurationAlert", 134, 1000, 0, "s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 23);
            fieldCounter++;
            // Scale 100 means a raw 150000 decodes to 1500 m. TimeDurationAlert above uses scale
            // 1000, so a raw 90000 is 90 s.
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("DistanceDurationAlert", 134, 100, 0, "m"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 24);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("CalorieDurationAlert", 134, 1, 0, "calories"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 25);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("FitnessEquipmentState", 0, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 27);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("SetMotionType", 134, 1, 0, "s,"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 30);
            // When Event is 30, Data is split into two 16-bit components. They feed field 5
            // (MotionTypeTimeout) and field 6 (MotionType) in the order the calls are made, so
            // swapping these lines swaps which half goes to which field.
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(5, false, 16, 1, 0));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(6, false, 16, 1, 0));
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("DetectedMotionType", 132, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 29);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("SportPoint", 134, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 33);
            // Same 16/16 split as above, this time into field 7 (Score) and field 8
            // (OpponentScore) when Event is 33.
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(7, false, 16, 1, 0));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(8, false, 16, 1, 0));
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("Vo2Max", 2, 1, 0, "mL/kg/min"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 37);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("FirstbeatRecoveryTime", 132, 1, 0, "min"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 38);
            // Two maps on one subfield mean that either Event value, 38 or 39, selects this
            // reading.
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 39);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("GearChangeData", 134, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 42);
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 43);
            // For Event 42 or 43, four 8-bit components fill Data's 32 bits. They go to
            // RearGearNum, RearGear, FrontGearNum and FrontGear, in the order these calls are
            // made. Reordering them changes which byte ends up in which gear field.
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(11, false, 8, 1, 0));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(12, false, 8, 1, 0));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(9, false, 8, 1, 0));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(10, false, 8, 1, 0));
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("SleepDuration", 132, 1, 0, "min"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 40);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("RiderPosition", 0, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 44);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("CommTimeout", 132, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 47);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("LtBpm", 132, 1, 0, "bpm"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 49);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("LtSpeed", 132, 1000, 0, "m/s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 50);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("LtWatts", 132, 1, 0, "watts"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 51);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("AscentAlert", 134, 100, 0, "m/s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 52);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("DescentAlert", 134, 100, 0, "m/s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 53);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("CyclingFtpCalculationWatts", 132, 1, 0, "watts"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 48);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("AutoActivityDetectDuration", 132, 1, 0, "min"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 54);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("RepsDurationAlert", 132, 1, 0, "reps"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 58);
            fieldCounter++;
            // StressHigh is the only reading here with base-type code 131. Its width differs from
            // the 16- and 32-bit readings around it.
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("StressHigh", 131, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 61);
            fieldCounter++;
            // Scale 100 here, so a raw 9250 reads as 92.5 percent.
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("LowSpo2AlertThreshold", 132, 100, 0, "percent"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 62);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("Spo2Reading", 132, 100, 0, "percent"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 63);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("NutritionData", 134, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 64);
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 65);
            // Nutrition events, Event 64 or 65, split Data into two 16-bit halves. These go to
            // NutritionProgress (field 17) and NutritionTotal (field 18).
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(17, false, 16, 1, 0));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(18, false, 16, 1, 0));
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("SedentaryHrAlert", 132, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 66);
            // Two 8-bit components take the reading apart into field 19 (threshold) and field 20
            // (average heart rate). Together they cover 16 bits, which matches the subfield's
            // base-type code 132.
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(19, false, 8, 1, 0));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddComponent(new FieldComponent(20, false, 8, 1, 0));
            fieldCounter++;
            messageCounter++; //5
            mesg.SetField(new Field("EventGroup", 4, 2, 1, 0, "", false, Type.Uint8));

            messageCounter++; //6
            mesg.SetField(new Field("MotionTypeTimeout", 5, 132, 1, 0, "s", false, Type.Uint16));

            messageCounter++; //7
            mesg.SetField(new Field("MotionType", 6, 132, 1, 0, "", false, Type.MotionType));

            messageCounter++; //8
            mesg.SetField(new Field("Score", 7, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //9
            mesg.SetField(new Field("OpponentScore", 8, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //10
            // Fields 9 through 12 are the targets of the GearChangeData components. They have no
            // subfields of their own.
            mesg.SetField(new Field("FrontGearNum", 9, 10, 1, 0, "", false, Type.Uint8z));

            messageCounter++; //11
            mesg.SetField(new Field("FrontGear", 10, 10, 1, 0, "", false, Type.Uint8z));

            messageCounter++; //12
            mesg.SetField(new Field("RearGearNum", 11, 10, 1, 0, "", false, Type.Uint8z));

            messageCounter++; //13
            mesg.SetField(new Field("RearGear", 12, 10, 1, 0, "", false, Type.Uint8z));

            messageCounter++; //14
            mesg.SetField(new Field("DeviceIndex", 13, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //15
            mesg.SetField(new Field("ActivityType", 14, 0, 1, 0, "", false, Type.ActivityType));

            messageCounter++; //16
            // StartTimestamp has one alternate reading. It is keyed on Event value 54, the same
            // value that makes Data read as AutoActivityDetectDuration.
            mesg.SetField(new Field("StartTimestamp", 15, 134, 1, 0, "s", false, Type.DateTime));
            // Resetting to 0 is required because every field starts with an empty subfield list.
            // Reusing the old count would index past the end of this field's list.
            fieldCounter = 0;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("AutoActivityDetectStartTimestamp", 134, 1, 0, "s"));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(0, 54);
            fieldCounter++;
            messageCounter++; //17
            mesg.SetField(new Field("ActivitySubtype", 16, 0, 1, 0, "", false, Type.ActivitySubtype));

            messageCounter++; //18
            // NutritionProgress and NutritionTotal are filled by the NutritionData components as
            // well as directly.
            mesg.SetField(new Field("NutritionProgress", 17, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //19
            mesg.SetField(new Field("NutritionTotal", 18, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //20
            // Fields 19 and 20 receive the two bytes of the SedentaryHrAlert reading.
            mesg.SetField(new Field("SedentaryHrAlertThreshold", 19, 2, 1, 0, "bpm", false, Type.Uint8));

            messageCounter++; //21
            mesg.SetField(new Field("SedentaryHrAlertAvgHr", 20, 2, 1, 0, "bpm", false, Type.Uint8));

            messageCounter++; //22
            // Checksum (252) and Pad (251) close every message built in this file. They follow the
            // numbered data fields, with Pad last.
            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Type.Checksum));

            messageCounter++; //23
            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Type.Byte));

            // After this increment messageCounter equals the number of fields set: 24 here,
            // counting indices 0 through 23.
            messageCounter++;
            return mesg;
        }
        /// <summary>
        /// Sources message 22 records which device index supplied each data stream. It has no
        /// subfields or components, so it needs no fieldCounter.
        /// </summary>
        private static Mesg CreateSourcesMesg()
        {
            ushort messageCounter;
            Mesg mesg = new Mesg("Sources", 22);

            messageCounter = 0;

            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Type.DateTime));
            messageCounter++; //1
            mesg.SetField(new Field("SpeedSource", 0, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //2
            mesg.SetField(new Field("DistanceSource", 1, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //3
            mesg.SetField(new Field("CadenceSource", 2, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //4
            mesg.SetField(new Field("AltiSource", 3, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //5
            mesg.SetField(new Field("HrSource", 4, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //6
            // CalorieSource is the one source field typed as an enum rather than a DeviceIndex.
            mesg.SetField(new Field("CalorieSource", 5, 0, 1, 0, "", false, Type.CalorieSource));

            messageCounter++; //7
            mesg.SetField(new Field("PowerSource", 6, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //8
            mesg.SetField(new Field("GradeSource", 7, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //9
            mesg.SetField(new Field("ResistanceSource", 8, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //10
            mesg.SetField(new Field("CycleLengthSource", 9, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //11
            mesg.SetField(new Field("Reserved1Jira601", 10, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //12
            mesg.SetField(new Field("Reserved2Jira601", 11, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //13
            mesg.SetField(new Field("Reserved3Jira601", 12, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //14
            mesg.SetField(new Field("Reserved4Jira601", 13, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //15
            mesg.SetField(new Field("PositionSource", 14, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //16
            mesg.SetField(new Field("Mo2Source", 15, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //17
            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Type.Checksum));

            messageCounter++; //18
            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Type.Byte));

            messageCounter++;
            return mesg;
        }
        /// <summary>
        /// NavEvent message 261 holds a plain event code, a signed 32-bit position and a raw Data
        /// word. Unlike Event, its Data has no subfields, and its Timestamp has no units string.
        /// </summary>
        private static Mesg CreateNavEventMesg()
        {
            ushort messageCounter;
            Mesg mesg = new Mesg("NavEvent", 261);

            messageCounter = 0;

            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Type.DateTime));
            messageCounter++; //1
            mesg.SetField(new Field("NavEvent", 0, 0, 1, 0, "", false, Type.NavEvent));

            messageCounter++; //2
            mesg.SetField(new Field("PositionLat", 1, 133, 1, 0, "", false, Type.Sint32));

            messageCounter++; //3
            mesg.SetField(new Field("PositionLong", 2, 133, 1, 0, "", false, Type.Sint32));

            messageCounter++; //4
            mesg.SetField(new Field("Data", 3, 134, 1, 0, "", false, Type.Uint32));

            messageCounter++; //5
            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Type.Checksum));

            messageCounter++; //6
            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Type.Byte));

            messageCounter++;
            return mesg;
        }
        /// <summary>
        /// DeviceInfo message 23 describes one connected device or sensor. Its DeviceType and
        /// Product fields change meaning depending on SourceType and Manufacturer.
        /// </summary>
        private static Mesg CreateDeviceInfoMesg()
        {
            ushort messageCounter;
            ushort fieldCounter;
            Mesg mesg = new Mesg("DeviceInfo", 23);

            messageCounter = 0;

            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "s", false, Type.DateTime));
            messageCounter++; //1
            mesg.SetField(new Field("DeviceIndex", 0, 2, 1, 0, "", false, Type.DeviceIndex));

            messageCounter++; //2
            mesg.SetField(new Field("DeviceType", 1, 2, 1, 0, "", false, Type.Uint8));
            fieldCounter = 0;
            // These maps refer to field 25, SourceType, which is added further down. Values 3, 1,
            // 0 and 5 choose the four device-type readings in turn. The maps name the field by
            // number, so they do not depend on the order in which fields are set.
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("BleDeviceType", 2, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(25, 3);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("AntplusDeviceType", 2, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(25, 1);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("AntDeviceType", 2, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(25, 0);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("LocalDeviceType", 2, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(25, 5);
            fieldCounter++;
            messageCounter++; //3
            mesg.SetField(new Field("Manufacturer", 2, 132, 1, 0, "", false, Type.Manufacturer));

            messageCounter++; //4
            mesg.SetField(new Field("SerialNumber", 3, 140, 1, 0, "", false, Type.Uint32z));

            messageCounter++; //5
            mesg.SetField(new Field("Product", 4, 132, 1, 0, "", false, Type.Uint16));
            // This resets the counter for Product's own subfield list, as for DeviceType above.
            fieldCounter = 0;
            // This first subfield applies when Manufacturer, field 2, equals 263.
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("FaveroProduct", 132, 1, 0, ""));
            // Product's reading depends on Manufacturer, field 2 in this message. DorlerenProduct
            // applies for Manufacturer 1, 15 or 13.
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(2, 263);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("DorlerenProduct", 132, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(2, 1);
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(2, 15);
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(2, 13);
            fieldCounter++;
            messageCounter++; //6
            // Scale 100 turns a raw 412 into 4.12.
            mesg.SetField(new Field("SoftwareVersion", 5, 132, 100, 0, "", false, Type.Uint16));

            messageCounter++; //7
            mesg.SetField(new Field("HardwareVersion", 6, 2, 1, 0, "", false, Type.Uint8));

            messageCounter++; //8
            mesg.SetField(new Field("CumOperatingTime", 7, 134, 1, 0, "s", false, Type.Uint32));

            messageCounter++; //9
            mesg.SetField(new Field("CumTrainingTime", 8, 134, 1, 0, "s", false, Type.Uint32));

            messageCounter++; //10
            mesg.SetField(new Field("Reception", 9, 2, 1, 0, "%", false, Type.Uint8));

            messageCounter++; //11
            // Scale 256 means a raw 1024 reads as 4 V, and a raw 900 reads as 3.515625 V.
            mesg.SetField(new Field("BatteryVoltage", 10, 132, 256, 0, "V", false, Type.Uint16));

            messageCounter++; //12
            mesg.SetField(new Field("BatteryStatus", 11, 2, 1, 0, "", false, Type.BatteryStatus));

            messageCounter++; //13
            mesg.SetField(new Field("XUint8SearchCount", 12, 2, 1, 0, "", false, Type.Uint8));
            // The single 8-bit component copies this byte into field 13, SearchCount, which is
            // declared as a 16-bit field.
            mesg.FieldsList[messageCounter].components.Add(new FieldComponent(13, false, 8, 1, 0));

            messageCounter++; //14
            mesg.SetField(new Field("SearchCount", 13, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //15
            mesg.SetField(new Field("ConnectCount", 14, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //16
            mesg.SetField(new Field("RxPassCount", 15, 134, 1, 0, "messages", false, Type.Uint32));

            messageCounter++; //17
            mesg.SetField(new Field("RxFailCount", 16, 134, 1, 0, "messages", false, Type.Uint32));

            messageCounter++; //18
            // Base-type code 7 marks text fields. The same code appears for Descriptor and
            // ProductName.
            mesg.SetField(new Field("SoftwareVersionString", 17, 7, 1, 0, "", false, Type.String));

            messageCounter++; //19
            mesg.SetField(new Field("SensorPosition", 18, 0, 1, 0, "", false, Type.BodyLocation));

            messageCounter++; //20
            mesg.SetField(new Field("Descriptor", 19, 7, 1, 0, "", false, Type.String));

            messageCounter++; //21
            mesg.SetField(new Field("AntTransmissionType", 20, 10, 1, 0, "", false, Type.Uint8z));

            messageCounter++; //22
            mesg.SetField(new Field("AntDeviceNumber", 21, 139, 1, 0, "", false, Type.Uint16z));

            messageCounter++; //23
            mesg.SetField(new Field("AntNetwork", 22, 0, 1, 0, "", false, Type.AntNetwork));

            messageCounter++; //24
            mesg.SetField(new Field("AntChannelType", 23, 2, 1, 0, "", false, Type.AntChannelType));

            messageCounter++; //25
            // AntChannelId shares base-type code 140 with SerialNumber.
            mesg.SetField(new Field("AntChannelId", 24, 140, 1, 0, "", false, Type.AntChannelId));

            messageCounter++; //26
            mesg.SetField(new Field("SourceType", 25, 0, 1, 0, "", false, Type.SourceType));

            messageCounter++; //27
            mesg.SetField(new Field("DeviceCondition", 26, 10, 1, 0, "", false, Type.DeviceConditionBits0));

            messageCounter++; //28
            mesg.SetField(new Field("ProductName", 27, 7, 1, 0, "", false, Type.String));

            messageCounter++; //29
            mesg.SetField(new Field("CalibrationStatus", 28, 2, 1, 0, "", false, Type.DeviceInfoCalibrationState));

            messageCounter++; //30
            mesg.SetField(new Field("BleAddress", 29, 2, 1, 0, "", false, Type.Uint8));

            messageCounter++; //31
            mesg.SetField(new Field("BleAddrType", 30, 2, 1, 0, "", false, Type.Uint8));

            messageCounter++; //32
            mesg.SetField(new Field("CollisionCount", 31, 134, 1, 0, "", false, Type.Uint32));

            messageCounter++; //33
            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Type.Checksum));

            messageCounter++; //34
            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Type.Byte));

            messageCounter++;
            return mesg;
        }
        /// <summary>
        /// TrainingFile message 72 identifies a file by type, maker, product, serial number and
        /// creation time. It repeats DeviceInfo's Product subfields.
        /// </summary>
        private static Mesg CreateTrainingFileMesg()
        {
            ushort messageCounter;
            ushort fieldCounter;
            Mesg mesg = new Mesg("TrainingFile", 72);

            messageCounter = 0;

            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Type.DateTime));
            messageCounter++; //1
            mesg.SetField(new Field("Type", 0, 0, 1, 0, "", false, Type.File));

            messageCounter++; //2
            mesg.SetField(new Field("Manufacturer", 1, 132, 1, 0, "", false, Type.Manufacturer));

            messageCounter++; //3
            mesg.SetField(new Field("Product", 2, 132, 1, 0, "", false, Type.Uint16));
            fieldCounter = 0;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("FaveroProduct", 132, 1, 0, ""));
            // Manufacturer is field 1 in this message, not field 2, so these maps key on 1.
            // Copying the DeviceInfo maps unchanged would point them at Product itself.
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(1, 263);
            fieldCounter++;
            mesg.FieldsList[messageCounter].subfields.Add(new Subfield("DorlerenProduct", 132, 1, 0, ""));
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(1, 1);
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(1, 15);
            mesg.FieldsList[messageCounter].subfields[fieldCounter].AddMap(1, 13);
            fieldCounter++;
            messageCounter++; //4
            mesg.SetField(new Field("SerialNumber", 3, 140, 1, 0, "", false, Type.Uint32z));

            messageCounter++; //5
            mesg.SetField(new Field("TimeCreated", 4, 134, 1, 0, "", false, Type.DateTime));

            messageCounter++; //6
            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Type.Checksum));

            messageCounter++; //7
            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Type.Byte));

            messageCounter++;
            return mesg;
        }
        /// <summary>
        /// Message 79 stores one user's physiological model values. Every field is plain, with no
        /// subfields or components, so only the scales need care.
        /// </summary>
        private static Mesg CreateFirstbeatProfileMesg()
        {
            ushort messageCounter;
            Mesg mesg = new Mesg("FirstbeatProfile", 79);

            messageCounter = 0;

            mesg.SetField(new Field("Timestamp", 253, 134, 1, 0, "", false, Type.DateTime));
            messageCounter++; //1
            // Scale 1024 turns a raw 51200 into 50.
            mesg.SetField(new Field("MaxMet", 0, 132, 1024, 0, "", false, Type.Uint16));

            messageCounter++; //2
            mesg.SetField(new Field("Age", 1, 2, 1, 0, "years", false, Type.Uint8));

            messageCounter++; //3
            // Height is a single byte with scale 100, so a raw 180 reads as 1.8 m.
            mesg.SetField(new Field("Height", 2, 2, 100, 0, "m", false, Type.Uint8));

            messageCounter++; //4
            // Scale 10 turns a raw 705 into 70.5 kg.
            mesg.SetField(new Field("Weight", 3, 132, 10, 0, "kg", false, Type.Uint16));

            messageCounter++; //5
            mesg.SetField(new Field("Gender", 4, 0, 1, 0, "", false, Type.Gender));

            messageCounter++; //6
            mesg.SetField(new Field("ActivityClass", 5, 0, 1, 0, "", false, Type.ActivityClass));

            messageCounter++; //7
            mesg.SetField(new Field("MaxHr", 6, 2, 1, 0, "", false, Type.Uint8));

            messageCounter++; //8
            // FbStatus is the only signed 8-bit field here, with base-type code 1.
            mesg.SetField(new Field("FbStatus", 7, 1, 1, 0, "", false, Type.Sint8));

            messageCounter++; //9
            mesg.SetField(new Field("ResourceRecovery", 8, 132, 1, 0, "minutes", false, Type.Uint16));

            messageCounter++; //10
            mesg.SetField(new Field("MonthlyLoad", 9, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //11
            mesg.SetField(new Field("MinimalHr", 10, 2, 1, 0, "bpm", false, Type.Uint8));

            messageCounter++; //12
            mesg.SetField(new Field("AnaerobicThresholdBpm", 11, 132, 1, 0, "bpm", false, Type.Uint16));

            messageCounter++; //13
            mesg.SetField(new Field("AnaerobicThresholdWatts", 12, 132, 1, 0, "watts", false, Type.Uint16));

            messageCounter++; //14
            // Scale 10 turns a raw 123 into 12.3 km/h.
            mesg.SetField(new Field("AnaerobicThresholdKmh", 13, 132, 10, 0, "km/h", false, Type.Uint16));

            messageCounter++; //15
            mesg.SetField(new Field("MaxBodyStatus", 14, 2, 1, 0, "", false, Type.Uint8));

            messageCounter++; //16
            mesg.SetField(new Field("StressBalance", 15, 2, 1, 0, "", false, Type.Uint8));

            messageCounter++; //17
            mesg.SetField(new Field("DateId", 16, 134, 1, 0, "", false, Type.Uint32));

            messageCounter++; //18
            // These three signed 32-bit fields use scale 65536, so a raw 3276800 decodes to 50.
            mesg.SetField(new Field("MaximalMetHeat", 17, 133, 65536, 0, "", false, Type.Sint32));

            messageCounter++; //19
            mesg.SetField(new Field("MaximalMetHeatAlti", 18, 133, 65536, 0, "", false, Type.Sint32));

            messageCounter++; //20
            mesg.SetField(new Field("MaximalMetUncorrected", 19, 133, 65536, 0, "", false, Type.Sint32));

            messageCounter++; //21
            mesg.SetField(new Field("ErrorCode", 20, 132, 1, 0, "", false, Type.Uint16));

            messageCounter++; //22
            mesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Type.Checksum));

            messageCounter++; //23
            mesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Type.Byte));

            messageCounter++;
            return mesg;
        }
    }
}

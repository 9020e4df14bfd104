/*
 * Builds FIT files in memory, either through the SDK's Encode or by hand from raw record bytes
 * with a header and CRC, and reads them back through Decode to check what comes out. ActivityFile
 * feeds the round-trip and corruption tests: it writes a file ID, a developer field description,
 * two records carrying that developer field, then an activity message. HandWritten frames raw
 * records so the decoder's handling of compressed timestamps and undefined local messages can be
 * driven byte by byte. The last two tests check profile behaviour: subfields chosen by a reference
 * field, and a packed field split into components after one encode and decode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dynastream.Fit;
using Xunit;
using FitConst = Dynastream.Fit.Fit;
using FitFile = Dynastream.Fit.File;

namespace Tests.Fit
{
    public class FitFileTests
    {
        /// <summary>
        /// A whole-second UTC time, so it survives the FIT timestamp's one-second resolution and
        /// compares equal when the file ID is read back.
        /// </summary>
        private static readonly System.DateTime Created = new System.DateTime(2024, 5, 1, 7, 30, 0, System.DateTimeKind.Utc);

        /// <summary>A message the profile does not describe, with raw field values.</summary>
        private static Mesg Message(string name, ushort num, params (byte Num, byte Type, object Value)[] fields)
        {
            var mesg = new Mesg(name, num);
            // Each tuple becomes one field with its raw value at index 0; the callers cast each
            // value to the type matching the base type beside it, such as (byte)120 for Uint8.
            foreach (var (fieldNum, type, value) in fields)
            {
                var field = new Field(fieldNum, type);
                field.SetRawValue(0, value);
                mesg.SetField(field);
            }
            return mesg;
        }

        private static MemoryStream ActivityFile()
        {
            var fileId = new FileIdMesg();
            fileId.SetType(FitFile.Activity);
            fileId.SetManufacturer(1);
            fileId.SetProduct(2697);
            fileId.SetSerialNumber(3900123456);
            // Field 4 is set by number with the FIT timestamp of Created, which the round-trip
            // test reads back as a DateTime.
            fileId.SetFieldValue(4, 0, new Dynastream.Fit.DateTime(Created).GetTimeStamp(), FitConst.SubfieldIndexMainField);

            // Field 3 holds developer data index 0, which the description below and the records'
            // developer fields refer to.
            var developerDataId = Message("DeveloperDataId", MesgNum.DeveloperDataId, (3, FitConst.Uint8, (byte)0));
            // The description ties developer index 0 and field number 7 to a name, base type,
            // scale 10 and units; the string values carry their own terminating zero.
            var description = Message("FieldDescription", MesgNum.FieldDescription,
                (0, FitConst.Uint8, (byte)0), (1, FitConst.Uint8, (byte)7), (2, FitConst.Uint16, (ushort)FitConst.Uint16),
                (3, FitConst.String, "Doughnuts\0"), (6, FitConst.Uint8, (byte)10), (8, FitConst.String, "count\0"));

            var stream = new MemoryStream();
            var encode = new Encode(stream, ProtocolVersion.V20);
            // Only the file ID gets an explicit definition; the other messages are written with
            // none, so Encode writes their definitions as they come.
            encode.Write(new MesgDefinition(fileId));
            encode.Write(fileId);
            encode.Write(developerDataId);
            encode.Write(description);
            // For i = 0 and 1 the records get timestamps 1000 and 1001, field 3 values 120 and 121
            // and doughnut values 2.5 and 3.5, in the order the round-trip test expects.
            for (uint i = 0; i < 2; i++)
            {
                var record = Message("Record", MesgNum.Record, (253, FitConst.Uint32, 1000 + i), (3, FitConst.Uint8, (byte)(120 + i)));
                // Local number 1, set on both records, lets them share one definition.
                record.LocalNum = 1;
                // The arguments match the description written above: developer index 0, field 7,
                // Uint16, scale 10, offset 0; with scale 10 a value of 2.5 is stored as 25.
                var doughnuts = new DeveloperField(0, 7, FitConst.Uint16, "Doughnuts", 10, 0, "count");
                doughnuts.SetValue(0, 2.5 + i);
                record.SetDeveloperField(doughnuts);
                encode.Write(record);
            }
            // Message number 34 gets timestamp 1002, after the last record, field 1 set to 1, and
            // local number 2 of its own.
            var activity = Message("Activity", 34, (253, FitConst.Uint32, 1002u), (1, FitConst.Uint16, (ushort)1));
            activity.LocalNum = 2;
            encode.Write(activity);
            // Close finishes the file so the header's data size and the trailing CRC are in place
            // before the stream is read.
            encode.Close();
            return stream;
        }

        [Fact]
        public void EncodedActivityFileIsReadBackThroughTheBroadcaster()
        {
            var stream = ActivityFile();
            var decode = new Decode();
            var broadcaster = new MesgBroadcaster();
            // The broadcaster needs both events; it hands typed messages such as FileIdMesg to its
            // own events once Decode raises them.
            decode.MesgEvent += broadcaster.OnMesg;
            decode.MesgDefinitionEvent += broadcaster.OnMesgDefinition;
            var fileIds = new List<FileIdMesg>();
            var messages = new List<Mesg>();
            broadcaster.FileIdMesgEvent += (sender, e) => fileIds.Add((FileIdMesg)e.mesg);
            // A second MesgEvent handler collects every data message untyped, for the records and
            // the activity checked by number below.
            decode.MesgEvent += (sender, e) => messages.Add(e.mesg);

            // IsFIT checks the header, CheckIntegrity the CRC, and Read raises the message events;
            // all three are given the same stream.
            Assert.True(decode.IsFIT(stream));
            Assert.True(decode.CheckIntegrity(stream));
            Assert.True(decode.Read(stream));

            var fileId = Assert.Single(fileIds);
            Assert.Equal(FitFile.Activity, fileId.GetType());
            Assert.Equal((ushort)1, fileId.GetManufacturer());
            // Manufacturer 1 selects the product subfield read here, so 2697 comes back through
            // it; another maker gets null, as the subfield test shows.
            Assert.Equal((ushort)2697, fileId.GetDorlerenProduct());
            Assert.Equal(3900123456u, fileId.GetSerialNumber());
            Assert.Equal(Created, fileId.GetTimeCreated().GetDateTime());

            var records = messages.Where(m => m.Num == MesgNum.Record).ToList();
            // Values come back boxed in their FIT base type, so the expected arrays use 1000u and
            // (byte)120; a boxed int 1000 would not be equal.
            Assert.Equal(new object[] { 1000u, 1001u }, records.Select(r => r.GetFieldValue(253, 0, FitConst.SubfieldIndexMainField)));
            Assert.Equal(new object[] { (byte)120, (byte)121 }, records.Select(r => r.GetFieldValue(3, 0, FitConst.SubfieldIndexMainField)));
            // Each record carries exactly one developer field, whose name is rebuilt from the
            // description in the file.
            var doughnuts = records.Select(r => Assert.Single(r.DeveloperFields)).ToList();
            Assert.Equal("Doughnuts", doughnuts[0].Name);
            // The stored 25 and 35 are divided by scale 10 on read, giving 2.5 and 3.5.
            Assert.Equal(new object[] { 2.5, 3.5 }, doughnuts.Select(d => d.GetValue(0)));

            var activity = Assert.Single(messages, m => m.Num == 34);
            Assert.Equal((ushort)1, activity.GetFieldValue(1, 0, FitConst.SubfieldIndexMainField));
        }

        [Fact]
        public void FileWithBadCrcFailsTheIntegrityCheckAndIsNotRead()
        {
            // ToArray copies the whole encoded file whatever the stream's position.
            var bytes = ActivityFile().ToArray();
            // Flipping one bit past the header leaves the header readable but makes the stored CRC
            // disagree with the bytes.
            bytes[20] ^= 0x01;
            var stream = new MemoryStream(bytes);
            var decode = new Decode();
            var read = 0;
            // Counts every message event, to show that Read throws before raising any.
            decode.MesgEvent += (sender, e) => read++;

            Assert.True(decode.IsFIT(stream));
            Assert.False(decode.CheckIntegrity(stream));
            Assert.Throws<FitException>(() => decode.Read(stream));
            Assert.Equal(0, read);
        }

        [Fact]
        public void FileWithBadHeaderIsNotFitAndIsNotRead()
        {
            var bytes = ActivityFile().ToArray();
            // Byte 9 lies in the header's ".FIT" signature, bytes 8 to 11, so the stream no longer
            // looks like a FIT file.
            bytes[9] = (byte)'X';
            var decode = new Decode();

            // Each call gets a fresh stream so none starts where an earlier call stopped reading.
            Assert.False(decode.IsFIT(new MemoryStream(bytes)));
            Assert.False(decode.CheckIntegrity(new MemoryStream(bytes)));
            Assert.Throws<FitException>(() => decode.Read(new MemoryStream(bytes)));
            // Two bytes cannot hold the header that the first byte announces, so this also fails.
            Assert.False(decode.IsFIT(new MemoryStream(new byte[] { 14, 0x10 })));
        }

        /// <summary>A FIT file of the records given, with its header and CRC.</summary>
        private static MemoryStream HandWritten(params byte[][] records)
        {
            // The records are concatenated unchanged; this helper adds no definitions of its own.
            var data = records.SelectMany(r => r).ToArray();
            // A 12-byte header: its size, the protocol version byte, two profile version bytes,
            // then the data size and the ".FIT" signature added below.
            var file = new List<byte> { 12, 0x10, 0x34, 0x08 };
            file.AddRange(System.BitConverter.GetBytes(data.Length));
            file.AddRange(System.Text.Encoding.ASCII.GetBytes(".FIT"));
            file.AddRange(data);
            // The CRC covers the header and all data and follows in two bytes, so CheckIntegrity
            // passes unless a test changes the bytes afterwards.
            file.AddRange(System.BitConverter.GetBytes(CRC.Get16(file.ToArray(), file.Count)));
            return new MemoryStream(file.ToArray());
        }

        [Fact]
        public void CompressedTimestampsRollTheLastTimestampForward()
        {
            // The first data record sets timestamp 1000 through local message 0; the last two use
            // compressed headers, where 0x80 marks the header kind, 0x20 picks local message 1 and
            // the low five bits are the time offset.
            var stream = HandWritten(
                new byte[] { 0x40, 0, 0, 20, 0, 2, 253, 4, 0x86, 3, 1, 0x02 },
                new byte[] { 0x00, 0xE8, 0x03, 0, 0, 100 },
                new byte[] { 0x41, 0, 0, 20, 0, 1, 3, 1, 0x02 },
                new byte[] { 0x80 | 0x20 | 20, 101 },
                new byte[] { 0x80 | 0x20 | 3, 102 });
            var decode = new Decode();
            var timestamps = new List<object>();
            // Compressed-timestamp messages report the rolled time as field 253, the same field
            // the first record sets.
            decode.MesgEvent += (sender, e) => timestamps.Add(e.mesg.GetFieldValue(253, 0, FitConst.SubfieldIndexMainField));

            // An offset no smaller than the last timestamp's low five bits replaces them: 1000 - 8
            // + 20 = 1012. A smaller one adds 32 first: 1012 has low bits 20, so offset 3 gives
            // 1012 - 20 + 32 + 3 = 1027.
            decode.Read(stream);

            // 1000 has low bits 8: offset 20 gives 1012, then offset 3 wraps past 32 to 1027.
            Assert.Equal(new object[] { 1000u, 1012u, 1027u }, timestamps);
        }

        [Fact]
        public void DataRecordBeforeItsDefinitionIsRefused()
        {
            // 0x03 heads a data record for local message 3, which no definition record has set up;
            // the CRC around it is still right.
            var stream = HandWritten(new byte[] { 0x03, 1, 2 });

            // The integrity check only compares the CRC, so it passes here and Read alone refuses
            // the record.
            Assert.True(new Decode().CheckIntegrity(stream));
            Assert.Throws<FitException>(() => new Decode().Read(stream));
        }

        [Fact]
        public void SubfieldReadsOnlyWhenItsReferenceFieldSelectsIt()
        {
            // Field 2 is the count type and field 3 the count, whose subfields are picked by the
            // count type; type 2 selects the max-per-file-type subfield.
            var capabilities = new MesgCapabilitiesMesg();
            capabilities.SetFieldValue(2, 0, (byte)2, FitConst.SubfieldIndexMainField);
            capabilities.SetFieldValue(3, 0, (ushort)40, FitConst.SubfieldIndexMainField);
            var otherMaker = new FileIdMesg();
            otherMaker.SetManufacturer(263);
            otherMaker.SetProduct(12);
            var spo2 = new Mesg(Profile.GetMesg(21));
            spo2.SetFieldValue(0, 0, (byte)63, FitConst.SubfieldIndexMainField);
            // With event 63 in field 0, asking for the active subfield applies that subfield's
            // scale: 9650 / 100 = 96.5.
            spo2.SetFieldValue(3, 0, 9650u, FitConst.SubfieldIndexMainField);

            Assert.Equal((ushort)40, capabilities.GetMaxPerFileType());
            // Count type 0 no longer selects that subfield, so its getter gives null while the
            // main count field still reads 40.
            capabilities.SetFieldValue(2, 0, (byte)0, FitConst.SubfieldIndexMainField);
            Assert.Null(capabilities.GetMaxPerFileType());
            Assert.Equal((ushort)40, capabilities.GetCount());
            // Manufacturer 263 does not select the product subfield behind this getter, so it
            // returns null.
            Assert.Null(otherMaker.GetDorlerenProduct());
            // Event 63 reads Data as the SpO2 reading in hundredths of a percent.
            Assert.Equal(96.5, spo2.GetFieldValue(3, 0, FitConst.SubfieldIndexActiveSubfield));
        }

        [Fact]
        public void PackedFieldIsUnpackedIntoTheFieldsItsComponentsName()
        {
            // Fields 1 and 3 to 6 are never set on this message; they are checked only after it is
            // encoded and decoded.
            var radar = new Mesg(Profile.GetMesg(214));
            // 0.5 s is 128 units of 1/256 s, which comes back in field 1 as 0.5.
            radar.SetFieldValue(0, 0, 0.5, FitConst.SubfieldIndexMainField);
            // 0xE4 is 11100100 in binary; read two bits at a time from the low end it gives 0, 1,
            // 2 and 3.
            radar.SetFieldValue(7, 0, (byte)0xE4, FitConst.SubfieldIndexMainField);
            var stream = new MemoryStream();
            var encode = new Encode(stream, ProtocolVersion.V10);
            encode.Write(radar);
            encode.Close();
            var decode = new Decode();
            var broadcaster = new MesgBroadcaster();
            decode.MesgEvent += broadcaster.OnMesg;
            Mesg read = null;
            broadcaster.BikeRadarDataMesgEvent += (sender, e) => read = e.mesg;

            decode.Read(stream);

            // Time256 (1/256 s) fills FractionalTimestamp; ThreatLevel's four 2-bit parts fill fields 3 to 6.
            Assert.Equal(0.5, read.GetFieldValue(1, 0, FitConst.SubfieldIndexMainField));
            Assert.Equal(new object[] { (byte)0, (byte)1, (byte)2, (byte)3 },
                new byte[] { 3, 4, 5, 6 }.Select(n => read.GetFieldValue(n, 0, FitConst.SubfieldIndexMainField)));
        }
    }
}

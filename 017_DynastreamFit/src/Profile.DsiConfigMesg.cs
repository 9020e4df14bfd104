/*
 * Builds the field layout for message number 40, named DsiConfig, as a Mesg object and returns it.
 * The only method creates the message, then adds its 42 fields one at a time, each with a field
 * number, base-type code, scale, offset, units and profile type. Three byte fields (5, 6 and 15)
 * get long ordered lists of components. Each component names a target field from the 101–136 range
 * defined later and a bit width, so one raw byte block can be split into many scalar fields. A
 * running fieldIndex tracks which FieldsList entry the components attach to, so the SetField calls
 * and the index increments must stay in step.
 */
using System;
using Dynastream.Fit;

namespace Dynastream.Fit
{
    /// <summary>
    /// Factory class for creating FIT messages
    /// </summary>
    public static partial class Profile
    {
        #region Test

        /// <summary>
        /// Creates a new Mesg on every call and keeps no reference to it, so a caller may change
        /// the result without affecting later calls. Every field here uses scale 1 and offset 0
        /// except SpeedSlopeAdjust and SpeedOffsetAdjust.
        /// </summary>
        private static Mesg CreateDsiConfigMesg()
        {
            // Holds the position in FieldsList of the field added most recently. The component
            // lines use it to reach that field; a ushort is ample for the 42 fields built here.
            ushort fieldIndex;

            // The Mesg starts with no fields; each SetField below adds one definition.
            Mesg dsiConfigMesg = new Mesg("DsiConfig", 40);
            // Index 0 is the Version field added next. Every later SetField is preceded by
            // fieldIndex++, so after the final call fieldIndex is 41, pointing at Pad.
            fieldIndex = 0;

            // Field arguments are name, field number, base-type code, scale, offset, units, a flag
            // that is false throughout, and profile type. Throughout this method each base-type
            // code always appears with the same profile type: 132 with Uint16, 2 with Uint8, 13
            // with Byte, 131 with Sint16, 133 with Sint32, 140 with Uint32z and 1 with Sint8.
            dsiConfigMesg.SetField(new Field("Version", 0, 132, 1, 0, "", false, Profile.Type.Uint16));

            // Advances to index 1 before Data5 is set, so the component lines below address Data5
            // rather than Version.
            fieldIndex++;
            // Data5 is a byte field split by the components below, in the order they are listed.
            // Each FieldComponent gives a target field number, a false flag, a bit width, scale 1
            // and offset 0. The widths total 496 bits, or 62 bytes: 16 for the first three
            // entries, 288 for three 96-bit groups, 64 for eight 8-bit entries and 128 for the
            // closing run.
            dsiConfigMesg.SetField(new Field("Data5", 5, 13, 1, 0, "", false, Profile.Type.Byte));
            // The first 8 bits go to field 118, MfgTestBits, which is a Uint8 defined below.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(118, false, 8, 1, 0));
            // Two 4-bit entries share one byte. Field 103 (HardwareMinorVersion) is listed first
            // and 102 (HardwareMajorVersion) second, so swapping the lines would swap the minor
            // and major values.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(103, false, 4, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(102, false, 4, 1, 0));
            // Fields 105 to 109 take 32+32+16+8+8 = 96 bits. The same five-field group is listed
            // three times, so the same target fields are fed again by each repeat. The first
            // repeat starts at bit 16.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Second repeat of the 105–109 group, starting at bit 112 (16 + 96).
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Third repeat, starting at bit 208 and ending at bit 304.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Fields 111 and 112 alternate four times at 8 bits each, covering bits 304 to 368.
            // Their own definitions below give them scales 512 and 256.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            // The closing run starts at bit 368: 110 takes 16 bits, 114 and 113 take 8 each, and
            // 101 takes 16.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(110, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(114, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(113, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(101, false, 16, 1, 0));
            // Field number 255 is not defined in this message, but the entry still takes its 8
            // bits. Deleting it would move every later component onto the wrong bits.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(255, false, 8, 1, 0));
            // Field 115 (FuseKey) takes 8 bits, then 116 and 117 take 16 each.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(115, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(116, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(117, false, 16, 1, 0));
            // The last 32 bits go to field 104, SerialNumber, which is a Uint32z. The list ends
            // exactly at bit 496 (464 + 32).
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(104, false, 32, 1, 0));

            // Index 2 now points to Data6.
            fieldIndex++;
            // Data6 repeats the Data5 component list entry for entry, so it also spans 62 bytes
            // and fills the same target fields. The two lists are built separately, so a change to
            // one is not carried to the other.
            dsiConfigMesg.SetField(new Field("Data6", 6, 13, 1, 0, "", false, Profile.Type.Byte));
            // Same opening as Data5: 8 bits for 118, then the nibbles for 103 and 102.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(118, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(103, false, 4, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(102, false, 4, 1, 0));
            // Three 96-bit groups for fields 105–109, as in Data5.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Four alternating 8-bit pairs of 111 and 112, ending at bit 368.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            // This closing run is identical to Data5's, including the 8-bit entry for the
            // undefined field number 255.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(110, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(114, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(113, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(101, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(255, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(115, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(116, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(117, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(104, false, 32, 1, 0));

            // Index 3 now points to Data15.
            fieldIndex++;
            // Data15 shares its first 368 bits with Data5 and Data6 and then continues
            // differently, for 1584 bits (198 bytes) in all. The total is 16 opening bits, 288 in
            // the 105–109 groups, 64 in the 111/112 pairs, 896 in seven 128-bit groups built from
            // fields 119–122, 108 and 109, and a 320-bit tail.
            dsiConfigMesg.SetField(new Field("Data15", 15, 13, 1, 0, "", false, Profile.Type.Byte));
            // Same 118, 103, 102 opening as the other two data fields.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(118, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(103, false, 4, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(102, false, 4, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(105, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(106, false, 32, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(107, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // These 111/112 pairs end at bit 368, where this list leaves the Data5 layout.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(111, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(112, false, 8, 1, 0));
            // Each group has twelve entries: 119 (16 bits), 120 and 121 (8 each), three 16-bit
            // values for 122, three 8-bit values for 108 and three for 109. That totals
            // 16+8+8+48+24+24 = 128 bits. This first group starts at bit 368.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(119, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(120, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(121, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Second group, starting at bit 496 (368 + 128).
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(119, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(120, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(121, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Third group, starting at bit 624.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(119, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(120, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(121, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Fourth group, starting at bit 752.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(119, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(120, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(121, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Fifth group, starting at bit 880.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(119, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(120, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(121, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Sixth group, starting at bit 1008.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(119, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(120, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(121, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // Seventh and last group, starting at bit 1136 and ending at bit 1264.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(119, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(120, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(121, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(122, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(108, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(109, false, 8, 1, 0));
            // The 320-bit tail starts at bit 1264 with 16 bits for 110. Seven 16-bit entries for
            // fields 123 to 129 (112 bits) follow.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(110, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(123, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(124, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(125, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(126, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(127, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(128, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(129, false, 16, 1, 0));
            // Fields 114 and 113 follow in the same order as in Data5's closing run.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(114, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(113, false, 8, 1, 0));
            // Three 8-bit values go to field 130, then one byte each to fields 131 through 136.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(130, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(130, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(130, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(131, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(132, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(133, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(134, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(135, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(136, false, 8, 1, 0));
            // Two 8-bit entries for field number 255, which this message does not define, bracket
            // the 16-bit entry for 101. Both still take their bits.
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(255, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(101, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(255, false, 8, 1, 0));
            // The list ends as Data5 does: 115, 116, 117, then 32 bits for 104, finishing at bit
            // 1584 (1552 + 32).
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(115, false, 8, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(116, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(117, false, 16, 1, 0));
            dsiConfigMesg.FieldsList[fieldIndex].components.Add(new FieldComponent(104, false, 32, 1, 0));

            // From here on no field gets components. Each SetField only defines a field that the
            // lists above reach by matching field number.
            fieldIndex++;
            // ControlBits, number 101, is fed by a 16-bit entry in all three data lists.
            dsiConfigMesg.SetField(new Field("ControlBits", 101, 132, 1, 0, "", false, Profile.Type.Uint16));

            fieldIndex++;
            // Both hardware version fields are Uint8 but receive only 4 bits from the data fields,
            // so values from that source stay within 0–15.
            dsiConfigMesg.SetField(new Field("HardwareMajorVersion", 102, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("HardwareMinorVersion", 103, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            // SerialNumber uses base-type code 140 (Uint32z), unlike the other unsigned fields. It
            // receives the last 32 bits of every data list.
            dsiConfigMesg.SetField(new Field("SerialNumber", 104, 140, 1, 0, "", false, Profile.Type.Uint32z));

            fieldIndex++;
            // Fields 105 to 109 are the targets of the repeated 96-bit groups. Their types match
            // the widths used there: 32, 32, 16, 8 and 8 bits.
            dsiConfigMesg.SetField(new Field("AccelOffset", 105, 133, 1, 0, "", false, Profile.Type.Sint32));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("AccelSens", 106, 133, 1, 0, "", false, Profile.Type.Sint32));

            fieldIndex++;
            // AccelTempSlope (107) receives the 16-bit entry in each 96-bit group.
            dsiConfigMesg.SetField(new Field("AccelTempSlope", 107, 131, 1, 0, "", false, Profile.Type.Sint16));

            fieldIndex++;
            // Fields 108 and 109 are also filled three times in each of Data15's 128-bit groups.
            dsiConfigMesg.SetField(new Field("AccelVariance", 108, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("AccelDelta", 109, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            // CalTemperature (110) receives the 16-bit entry that opens the closing run of every
            // data list.
            dsiConfigMesg.SetField(new Field("CalTemperature", 110, 131, 1, 0, "", false, Profile.Type.Sint16));

            fieldIndex++;
            // Scale 512 means a stored value is divided by 512 when read. A raw 64 reads as 0.125
            // % and a raw -128 as -0.25 %.
            dsiConfigMesg.SetField(new Field("SpeedSlopeAdjust", 111, 1, 512, 0, "%", false, Profile.Type.Sint8));

            fieldIndex++;
            // Scale 256 with unit m/s: a raw 64 reads as 0.25 m/s and a raw -32 as -0.125 m/s.
            dsiConfigMesg.SetField(new Field("SpeedOffsetAdjust", 112, 1, 256, 0, "m/s", false, Profile.Type.Sint8));

            fieldIndex++;
            // DcoCal (113) and Bc1Cal (114) are each fed 8 bits, and 114 is always listed before
            // 113 in the component lists.
            dsiConfigMesg.SetField(new Field("DcoCal", 113, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("Bc1Cal", 114, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            // Fields 115 to 117 are the targets of the 8+16+16 bits just before the final 32 in
            // each data list.
            dsiConfigMesg.SetField(new Field("FuseKey", 115, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("ConfigCrc", 116, 132, 1, 0, "", false, Profile.Type.Uint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("SerialNumberCrc", 117, 132, 1, 0, "", false, Profile.Type.Uint16));

            fieldIndex++;
            // MfgTestBits (118) receives the first byte of every data list.
            dsiConfigMesg.SetField(new Field("MfgTestBits", 118, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            // Fields 119 to 122 are fed only by Data15's seven 128-bit groups, and 122 is filled
            // three times per group.
            dsiConfigMesg.SetField(new Field("TempCalTemperature", 119, 131, 1, 0, "", false, Profile.Type.Sint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TemperatureVariance", 120, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TemperatureDelta", 121, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("AccelOffsetShift", 122, 131, 1, 0, "", false, Profile.Type.Sint16));

            fieldIndex++;
            // Fields 123 to 129 are filled once each from the 16-bit entries after CalTemperature
            // in Data15's tail. Fields 126 to 129 have unit s and scale 1, so the raw count is the
            // number of seconds.
            dsiConfigMesg.SetField(new Field("TemperatureOffset", 123, 131, 1, 0, "", false, Profile.Type.Sint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TempCalMaxTemperature", 124, 131, 1, 0, "", false, Profile.Type.Sint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TempCalMinTemperature", 125, 131, 1, 0, "", false, Profile.Type.Sint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TempCalLowTime", 126, 132, 1, 0, "s", false, Profile.Type.Uint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TempCalRiseTime", 127, 132, 1, 0, "s", false, Profile.Type.Uint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TempCalHighTime", 128, 132, 1, 0, "s", false, Profile.Type.Uint16));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TempCalTotalTime", 129, 132, 1, 0, "s", false, Profile.Type.Uint16));

            fieldIndex++;
            // Fields 130 to 136 are Uint8 and are fed only by Data15; 130 gets three values.
            dsiConfigMesg.SetField(new Field("AccelCfg", 130, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("AccelCfgVersion", 131, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("AccelSensShiftBits", 132, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("AccelOffsetShiftBits", 133, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("AccelVarianceShiftBits", 134, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TemperatureShiftBits", 135, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("TemperatureVarianceShiftBits", 136, 2, 1, 0, "", false, Profile.Type.Uint8));

            fieldIndex++;
            // Checksum (252) and Pad (251) are not targets of any component. They are added last,
            // with Checksum before Pad even though its number is higher.
            dsiConfigMesg.SetField(new Field("Checksum", 252, 2, 1, 0, "", false, Profile.Type.Checksum));

            fieldIndex++;
            dsiConfigMesg.SetField(new Field("Pad", 251, 13, 1, 0, "", false, Profile.Type.Byte));

            // FieldsList now holds 42 entries, Version at index 0 through Pad at index 41,
            // assuming each SetField appended one entry.
            return dsiConfigMesg;
        }

    #endregion

    };
}

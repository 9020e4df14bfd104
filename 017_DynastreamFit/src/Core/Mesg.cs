using System;
using System.Collections.Generic;
using System.Linq;

namespace Dynastream.Fit
{
    /// <summary>
    /// One FIT message: its global number, the local number it is written under and its fields.
    /// The message classes read and set their fields through GetFieldValue and SetFieldValue.
    /// </summary>
    public class Mesg
    {
        public string Name { get; set; }
        public ushort Num { get; set; }
        public byte LocalNum { get; set; }
        public List<Field> FieldsList { get; } = new List<Field>();
        public List<DeveloperField> DeveloperFields { get; } = new List<DeveloperField>();

        public Mesg(string name, ushort num)
        {
            Name = name;
            Num = num;
        }

        /// <summary>Copies a message with the fields that hold values, so a profile layout copies as an empty message.</summary>
        public Mesg(Mesg mesg)
        {
            Name = mesg.Name;
            Num = mesg.Num;
            LocalNum = mesg.LocalNum;
            FieldsList.AddRange(mesg.FieldsList.Where(f => f.GetNumValues() > 0).Select(f => new Field(f)));
            DeveloperFields.AddRange(mesg.DeveloperFields);
        }

        /// <summary>Adds a field, or replaces the field of the same number.</summary>
        public void SetField(Field field)
        {
            int i = FieldsList.FindIndex(f => f.Num == field.Num);
            if (i >= 0)
            {
                FieldsList[i] = field;
            }
            else
            {
                FieldsList.Add(field);
            }
        }

        public Field GetField(byte num)
        {
            return FieldsList.FirstOrDefault(f => f.Num == num);
        }

        public void SetDeveloperField(DeveloperField field)
        {
            DeveloperFields.RemoveAll(f => f.DeveloperDataIndex == field.DeveloperDataIndex && f.Num == field.Num);
            DeveloperFields.Add(field);
        }

        public int GetNumFieldValues(byte num, ushort subfieldIndex)
        {
            var field = GetField(num);
            return field == null || !GetSubfield(field, subfieldIndex, out _) ? 0 : field.GetNumValues();
        }

        public object GetFieldValue(byte num, int index, ushort subfieldIndex)
        {
            var field = GetField(num);
            if (field == null || !GetSubfield(field, subfieldIndex, out var subfield))
            {
                return null;
            }
            return subfield == null
                ? field.GetValue(index, field.Scale, field.Offset)
                : field.GetValue(index, subfield.Scale, subfield.Offset);
        }

        /// <summary>
        /// Sets a value in the units of the field or of the subfield given. A field the message
        /// lacks is added from the profile; one the profile does not know either is left out.
        /// </summary>
        public void SetFieldValue(byte num, int index, object value, ushort subfieldIndex)
        {
            var field = GetField(num);
            if (field == null)
            {
                var template = Profile.GetMesg(Num).GetField(num);
                if (template == null || value == null)
                {
                    return;
                }
                field = new Field(template);
                FieldsList.Add(field);
            }
            Subfield subfield = null;
            if (subfieldIndex != Fit.SubfieldIndexMainField && subfieldIndex < field.subfields.Count)
            {
                subfield = field.subfields[subfieldIndex];
            }
            else if (subfieldIndex == Fit.SubfieldIndexActiveSubfield)
            {
                subfield = field.GetActiveSubfield(this);
            }
            field.SetValue(index, value, subfield?.Scale ?? field.Scale, subfield?.Offset ?? field.Offset);
            if (field.GetNumValues() == 0)
            {
                FieldsList.Remove(field);
            }
        }

        /// <summary>
        /// Finds the subfield an index names: none for the main field, the one the message's
        /// reference fields select for the active subfield (none if no map matches), and false
        /// when a named subfield is not the one this message selects.
        /// </summary>
        private bool GetSubfield(Field field, ushort subfieldIndex, out Subfield subfield)
        {
            subfield = null;
            if (subfieldIndex == Fit.SubfieldIndexMainField)
            {
                return true;
            }
            if (subfieldIndex == Fit.SubfieldIndexActiveSubfield)
            {
                subfield = field.GetActiveSubfield(this);
                return true;
            }
            if (subfieldIndex >= field.subfields.Count || !field.subfields[subfieldIndex].CanMesgSupport(this))
            {
                return false;
            }
            subfield = field.subfields[subfieldIndex];
            return true;
        }

        public DateTime TimestampToDateTime(uint timestamp)
        {
            return new DateTime(timestamp);
        }
    }

    public class MesgEventArgs : EventArgs
    {
        public Mesg mesg;

        public MesgEventArgs(Mesg mesg)
        {
            this.mesg = mesg;
        }
    }

    public delegate void MesgEventHandler(object sender, MesgEventArgs e);

    public class MesgDefinitionEventArgs : EventArgs
    {
        public MesgDefinition mesgDef;

        public MesgDefinitionEventArgs(MesgDefinition mesgDef)
        {
            this.mesgDef = mesgDef;
        }
    }

    public delegate void MesgDefinitionEventHandler(object sender, MesgDefinitionEventArgs e);
}

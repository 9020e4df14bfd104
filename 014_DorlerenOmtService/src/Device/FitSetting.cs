using System;
using Dorleren.Omt.Device.DataTypes.FitSettings;

namespace Dorleren.Omt.Service.Device
{
    ///<summary>
    ///     Used to describe an individual FIT setting while writing it to a unit.
    ///</summary>
    public class FitSetting : IEquatable<FitSetting>
    {
        private readonly FitSettingType m_type;
        private readonly object m_value;
        private readonly FitValueType m_valueType;

        public FitSettingType Type
        {
            get { return m_type; }
        }

        ///<summary>
        ///     Object storing a given value. Implimenting class
        ///     should know how to apply the value.
        ///</summary>
        public object Value
        {
            get { return m_value; }
        }

        public FitValueType ValueType
        {
            get { return m_valueType; }
        }

        ///<summary>
        ///     Build a new Fit Setting with a boolean value
        ///</summary>
        public FitSetting(FitSettingType type, bool value)
        {
            m_type = type;
            m_value = value;
            m_valueType = FitValueType.Bool;
        }

        public bool Equals(FitSetting other)
        {
            if (ReferenceEquals(null, other)) return false;
            // m_value can be compared without a null check because it is always a boxed bool.
            return m_type == other.Type && m_valueType == other.ValueType && m_value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so a subclass instance never equals a plain
            // FitSetting.
            if (obj.GetType() != GetType()) return false;
            return Equals((FitSetting)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiply by 397 wrap instead of throwing on overflow.
                var hashCode = (int)m_type;
                hashCode = (hashCode * 397) ^ m_value.GetHashCode();
                hashCode = (hashCode * 397) ^ (Int32)m_valueType;
                return hashCode;
            }
        }
    }
}

/*
 * Holds one setting value with its setting type and value kind, compared by value. The only
 * constructor takes a bool, so ValueType is always Bool and Value is a boxed bool that is never
 * null. Equality and hashing both use the type, the value kind and the value.
 */
using System;

namespace DeviceManagement.Fit
{
    public class FitSetting : IEquatable<FitSetting>
    {
        private readonly FitSettingType m_type;
        private readonly object m_value;
        private readonly FitValueType m_valueType;

        public FitSettingType Type => m_type;
        public object Value => m_value;
        public FitValueType ValueType => m_valueType;

        public FitSetting(FitSettingType type, bool value)
        {
            m_type = type;
            m_value = value;
            m_valueType = FitValueType.Bool;
        }

        /// <summary>
        /// Compares setting type, value kind and boxed value with Equals, so two settings of the
        /// same type holding the same bool are equal.
        /// </summary>
        public bool Equals(FitSetting other)
        {
            if (other == null)
                return false;

            return m_type == other.Type &&
                m_valueType == other.ValueType &&
                m_value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a plain FitSetting here.
            if (obj.GetType() != GetType())
                return false;

            return Equals((FitSetting)obj);
        }

        /// <summary>
        /// Mixes the three fields by multiplying by 397 and XORing, as ((int)type * 397 ^ value
        /// hash) * 397 ^ (int)valueType, so settings that are equal get equal hashes.
        /// </summary>
        public override int GetHashCode() =>
            (((int)m_type * 397) ^ m_value.GetHashCode()) * 397 ^ (int)m_valueType;
    }
}

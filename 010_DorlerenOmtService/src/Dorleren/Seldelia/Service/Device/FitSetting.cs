/*
 * Holds one device setting that cannot be changed after construction: its type, a boxed value and
 * the raw value type, with value equality over all three.
 */
using System;

namespace Dorleren.Omt.Service.Device
{
    public class FitSetting : IEquatable<FitSetting>
    {
        private readonly Omt.Device.DataTypes.FitSettings.FitSettingType m_type;
        private readonly object m_value;
        private readonly FitValueType m_valueType;

        /// <summary>
        /// Fit Setting Type (i.e. time zone offset, etc).
        /// </summary>
        public Omt.Device.DataTypes.FitSettings.FitSettingType Type => m_type;

        /// <summary>
        /// Value of the fit setting (i.e. -30 minutes == -1800000 milliseconds)
        /// </summary>
        public object Value => m_value;

        /// <summary>
        /// The raw value type of the setting.
        /// </summary>
        public FitValueType ValueType => m_valueType;

        public FitSetting(Omt.Device.DataTypes.FitSettings.FitSettingType type, object value, FitValueType valueType)
        {
            m_type = type;
            m_value = value;
            m_valueType = valueType;
        }

        /// <summary>
        /// The value comparison uses the boxed value's own Equals, so a boxed int 5 and a boxed
        /// long 5 are not equal. Value must be non-null here and in GetHashCode.
        /// </summary>
        public bool Equals(FitSetting other)
        {
            if (other == null)
            {
                return false;
            }

            return m_type == other.Type && m_valueType == other.ValueType && m_value.Equals(other.Value);  
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a FitSetting.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FitSetting)obj);
        }

        /// <summary>
        /// Unchecked lets the multiplications wrap instead of throwing. Example: type 2, value hash
        /// 10, value type 1 gives 2*397^10 = 784, then 784*397^1 = 311249.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = (int)m_type;
                hash = (hash * 397) ^ m_value.GetHashCode();
                hash = (hash * 397) ^ (int)m_valueType;
                return hash;
            }
        }
    }
}

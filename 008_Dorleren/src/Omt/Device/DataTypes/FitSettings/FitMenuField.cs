/*
 * Pairs one setting type with the applicability flags that say which configurations show it.
 * FitMenuGroup keeps a field only when these flags include the requested configuration. Both
 * values are fixed at construction and serialized as Type, then Applicability.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes.FitSettings;


namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    [DataContract]
    public class FitMenuField
    {
        [DataMember( Order = 0, Name = "Type" )]
        private readonly FitSettingType m_type;

        [DataMember( Order = 1, Name = "Applicability" )]
        private readonly FitSettingApplicability m_applicability;

        public FitSettingType Type
        {
            get { return m_type; }
        }
        public FitSettingApplicability Applicability
        {
            get { return m_applicability; }
        }

        public FitMenuField( FitSettingType type, FitSettingApplicability applicability )
        {
            m_type = type;
            m_applicability = applicability;
        }
    }
}

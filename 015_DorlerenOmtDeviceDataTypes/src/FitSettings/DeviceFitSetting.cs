/*
 * Serializable record that pairs a FIT setting type with its scope flags and a FIT file type
 * string. The constructor sets the three private fields, the getters only return them, and the
 * serializer writes them in order under the public property names.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    [DataContract]
    public class DeviceFitSetting
    {
        [DataMember(Order = 0, Name = nameof(Type))]
        private FitSettingType m_type;

        [DataMember(Order = 1, Name = nameof(Scope))]
        private FitSettingScope m_scope;

        [DataMember(Order = 2, Name = nameof(FitFileType))]
        private string m_fitFileType;

        public FitSettingType Type => m_type;

        public FitSettingScope Scope => m_scope;

        public string FitFileType => m_fitFileType;

        public DeviceFitSetting(FitSettingType type, FitSettingScope scope, string fitFileType)
        {
            m_type = type;
            m_scope = scope;
            m_fitFileType = fitFileType;
        }
    }
}

/*
 * Records one setting a device supports: its type, its scope and the FIT file type string it
 * belongs to. The values are set once through the constructor, read back through getter-only
 * properties, and serialized as a data contract in the order Type, Scope, FitFileType.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    [DataContract]
    public class DeviceFitSetting
    {
        [DataMember(Order = 0, Name = "Type")]
        private FitSettingType m_type;

        [DataMember(Order = 1, Name = "Scope")]
        private FitSettingScope m_scope;

        [DataMember(Order = 2, Name = "FitFileType")]
        private string m_fitFileType;

        public FitSettingType Type
        {
            get { return m_type; }
        }

        public FitSettingScope Scope
        {
            get { return m_scope; }
        }

        public string FitFileType
        {
            get { return m_fitFileType; }
        }

        public DeviceFitSetting(FitSettingType type, FitSettingScope scope, string fitFileType)
        {
            m_type = type;
            m_scope = scope;
            // Stored as given, because null or empty strings are not rejected.
            m_fitFileType = fitFileType;
        }
    }
}

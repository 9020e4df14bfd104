/*
 * Immutable, serializable pairing of a tool name with whether that tool is supported. IsSupported
 * is serialized under the element name Supported.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes
{
    [DataContract]
    public class SupportedTool
    {
        [DataMember(Order = 0, Name = "Name")]
        private readonly string m_name;
        [DataMember(Order = 1, Name = "Supported")]
        private readonly bool m_supported;

        public string Name => m_name;

        public bool IsSupported => m_supported;

        public SupportedTool(string name, bool isSupported)
        {
            m_name = name;
            m_supported = isSupported;
        }
    }
}

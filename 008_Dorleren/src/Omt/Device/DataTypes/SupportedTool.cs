namespace Dorleren.Omt.Device.DataTypes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A class that defines a tool that either is or is not supported by a device.
    /// </summary>
    [DataContract]
    public class SupportedTool
    {
        /// <summary>
        /// The name of the tool.
        /// </summary>
        [DataMember(Name = "Name", Order = 0)]
        private readonly string m_name;
        /// <summary>
        /// Whether or not the tool refered to by [<see cref="m_name"/>] is supported.
        /// </summary>
        [DataMember(Name = "Supported", Order = 1)]
        private readonly bool m_supported;

        /// <summary>
        /// Get the name of the tool and  what kind of device(s) use it.
        /// </summary>
        public string Name { get { return m_name; } }

        /// <summary>
        /// Whether or not the tool is supported.
        /// </summary>
        public bool IsSupported { get { return m_supported; } }

        /// <summary>
        /// Constructs a new instance of <see cref="SupportedTool"/>.
        /// </summary>
        /// <param name="name">The name of the tool.</param>
        /// <param name="isSupported">Whether or not the tool is supported.</param>
        public SupportedTool(string name, bool isSupported)
        {
            // Fields are readonly and are set only here or by the deserializer.
            m_name = name;
            m_supported = isSupported;
        }
    }
}

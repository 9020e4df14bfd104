namespace Dorleren.Omt.Device.DataTypes
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception thrown during device authorization.
    /// </summary>
    [DataContract]
    public class AuthIOException : IOException
    {
        /// <summary>
        /// The unit on which the exception was raised.
        /// </summary>
        [DataMember(Order = 0, Name = "UnitId")]
        private readonly uint m_unitId;

        /// <summary>
        /// Gets the UnitId, or serial number.
        /// </summary>
        public uint UnitId
        {
            // Carries the unit so handlers can tell which device failed authorization without
            // parsing the message.
            get { return m_unitId; }
        }

        /// <summary>
        /// Constructor that takes an exception cause.
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="unitId">the unit ID</param>
        /// <param name="cause">the cause exception</param>
        public AuthIOException(string message, uint unitId, Exception cause)
            : base(message, cause)
        {
            // The unit ID is kept next to the inner cause, which the base IOException holds.
            m_unitId = unitId;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="unitId">the unit ID</param>
        public AuthIOException(string message, uint unitId)
            : base(message)
        {
            // Used when there is no underlying exception to wrap.
            m_unitId = unitId;
        }
    }
}

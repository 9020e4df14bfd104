using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    /// <summary>
    /// Holds a response for reading a device file.
    /// </summary>
    [DataContract]
    public class ReadFileResponse
    {
        /// <summary>
        /// The file contents
        /// </summary>
        public byte[] Data { get { return m_data; } }
        [DataMember(Order = 0, Name = "Data")]
        private readonly byte[] m_data;

        /// <summary>
        /// The last write time.
        /// </summary>
        public DateTime TimeStamp { get { return m_timeStamp; } }
        [DataMember(Order = 1, Name = "TimeStamp")]
        private readonly DateTime m_timeStamp;

        /// <summary>
        /// Constructs a ReadFileResponse.
        /// </summary>
        /// <param name="fileBytes">The file as a byte array</param>
        /// <param name="timeStamp">The last write time.</param>
        public ReadFileResponse(byte[] fileBytes, DateTime timeStamp)
        {
            // The array is kept as given rather than copied, so a caller that changes it
            // afterwards also changes what Data returns.
            m_data = fileBytes;
            // Holds the file's last write time as it was when the contents were read.
            m_timeStamp = timeStamp;
        }
    }
}

/*
 * Holds file bytes and a timestamp; the array is stored as passed, not copied, so later changes to
 * it show through Data.
 */
using System;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class ReadFileResponse
    {
        private readonly byte[] m_data;
        private readonly DateTime m_timeStamp;

        public byte[] Data => m_data;
        public DateTime TimeStamp => m_timeStamp;

        public ReadFileResponse(byte[] fileBytes, DateTime timeStamp)
        {
            m_data = fileBytes;
            m_timeStamp = timeStamp;
        }
    }
}

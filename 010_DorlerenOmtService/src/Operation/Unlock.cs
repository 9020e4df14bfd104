/*
 * Serializable unlock record that pairs a key with an unlock code, a byte array, or both.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation
{
    [DataContract]
    public class Unlock
    {
        [DataMember(Order = 0, Name = "Key")]
        private readonly string m_key;
        [DataMember(Order = 1, Name = "UnlockCode")]
        private readonly string m_unlockCode;
        [DataMember(Order = 2, Name = "Gma")]
        private readonly byte[] m_gma;

        public string Key
        {
            get { return m_key; }
        }

        public string UnlockCode
        {
            get { return m_unlockCode; }
        }

        public byte[] Gma
        {
            get { return m_gma; }
        }

        public Unlock(string key, string unlockCode, byte[] gma)
        {
            // At least one of the two must be present: a null, empty or whitespace code is
            // accepted only when gma is not null, so ("k", " ", null) throws while ("k", null, new
            // byte[0]) succeeds. The key is not checked.
            if (string.IsNullOrWhiteSpace(unlockCode) && gma == null)
            {
                throw new ArgumentException("Either unlockCode or gma must be populated");
            }

            m_key = key;
            m_unlockCode = unlockCode;
            m_gma = gma;
        }
    }
}

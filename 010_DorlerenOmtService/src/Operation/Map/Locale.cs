/*
 * Immutable data-contract description of one locale: its code, its size and whether SupportsAsr is
 * set.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map
{
    [DataContract]
    public class Locale
    {
        [DataMember(Order = 0, Name = "LocaleCode")]
        private readonly string m_localeCode;
        [DataMember(Order = 1, Name = "Size")]
        private readonly long m_size;
        [DataMember(Order = 2, Name = "SupportsAsr")]
        private readonly bool m_supportsAsr;

        public string LocaleCode => m_localeCode;
        public long Size => m_size;
        public bool SupportsAsr => m_supportsAsr;

        public Locale(string localeCode, long size, bool supportsAsr)
        {
            // Null, empty and whitespace-only codes all throw. Size is not checked, so zero or
            // negative values pass.
            if (string.IsNullOrWhiteSpace(localeCode))
            {
                throw new ArgumentException("localeCode can not be empty");
            }

            m_localeCode = localeCode;
            m_size = size;
            m_supportsAsr = supportsAsr;
        }
    }
}

/*
 * Describes one locale by its code, a size and whether it supports ASR; the constructor throws
 * ArgumentException for a null, empty or whitespace code and stores the size and flag as given.
 */
using System;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class Locale
    {
        private readonly string m_localeCode;
        private readonly long m_size;
        private readonly bool m_supportsAsr;

        public string LocaleCode => m_localeCode;
        public long Size => m_size;
        public bool SupportsAsr => m_supportsAsr;

        public Locale(string localeCode, long size, bool supportsAsr)
        {
            if (string.IsNullOrWhiteSpace(localeCode))
                throw new ArgumentException("localeCode can not be empty");

            m_localeCode = localeCode;
            m_size = size;
            m_supportsAsr = supportsAsr;
        }
    }
}

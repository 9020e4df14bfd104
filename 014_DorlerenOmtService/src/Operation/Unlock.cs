using System;

namespace Dorleren.Omt.Service.Operation {
    public class Unlock {
        public string Key => m_key;

        public string UnlockCode => m_unlockCode;

        /// <summary>
        /// Returns the stored array itself, so changes by a caller are seen by every holder.
        /// </summary>
        public byte[] Gma => m_gma;

        private readonly string m_key;
        private readonly string m_unlockCode;
        private readonly byte[] m_gma;


        /// <summary>
        /// Used for new unlockCode/signing keys from the SGMAP.
        /// </summary>
        /// <param name="key">A value used to uniquely identify the unlock.</param>
        /// <param name="unlockCode">The raw UnlockCode for the device from SGMAP.</param>
        /// <param name="gma">Gma data generated from newer signing keys from NexGen.</param>
        public Unlock( string key, string unlockCode, byte[] gma ) {
            // At least one of a non-blank unlock code or a non-null gma is required; key is never
            // checked.
            if ( string.IsNullOrWhiteSpace( unlockCode ) && gma == null )
                throw new ArgumentException( "Either unlockCode or gma must be populated" );

            m_key        = key;
            m_unlockCode = unlockCode;
            m_gma        = gma;
        }
    }
}

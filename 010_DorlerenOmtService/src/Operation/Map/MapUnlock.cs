using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// Serialized as a WCF data contract; implementing IExtensibleDataObject keeps unknown members
    /// from newer senders so they survive a round trip.
    /// </summary>
    [DataContract]
    [CLSCompliant(true)]
    public class MapUnlock : IExtensibleDataObject
    {
        /// <summary>
        /// Members use explicit names and orders so the wire shape stays fixed even if the private
        /// fields are renamed.
        /// </summary>
        [DataMember(Order = 0, Name = "PartNumber")]
        private readonly string m_partNumber;

        [DataMember(Order = 1, Name = "UnlockCode")]
        private readonly string m_unlockCode;

        [DataMember(Order = 2, Name = "Gma")]
        private readonly byte[] m_gma;

        /// <summary>
        /// Gets the part number of the unlock
        /// </summary>
        public string PartNumber
        {
            get { return m_partNumber; }
        }

        /// <summary>
        /// Gets the unlock code
        /// </summary>
        public string UnlockCode
        {
            get { return m_unlockCode; }
        }

        /// <summary>
        /// Gets the gma (unlock certificate)
        /// </summary>
        public byte[] Gma
        {
            get { return m_gma; }
        }

        /// <summary>Gets or sets the ExtensionData.</summary>
        /// <value>The ExtensionData.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Constructor explicitly expecting a part number and an unlock code
        /// </summary>
        /// <param name="partNumber">Map part number.</param>
        /// <param name="unlockCode">Map unlock code</param>
        /// <param name="gma">Map unlock gma. If this is null, unlockCode must not be.</param>
        public MapUnlock(string partNumber, string unlockCode, byte[] gma)
        {
            if (String.IsNullOrWhiteSpace(partNumber)) throw new ArgumentException("partNumber can not be empty");
            // A whitespace-only unlock code counts as missing, so a gma must then be given; an
            // empty gma array still passes.
            if (String.IsNullOrWhiteSpace(unlockCode) && gma == null) throw new ArgumentException("Either unlockCode or gma must be populated");

            m_partNumber = partNumber;
            m_unlockCode = unlockCode;
            // The array is stored as given, so later changes by the caller or through Gma show up
            // in this object.
            m_gma = gma;
        }
    }
}

using System;

namespace RenbeDex
{
    /// <summary>
    /// This class contains data associated with a particular, GFDC-based (i.e. USB) dorleren product.
    /// </summary>
    public class ProductData
    {
        /// <summary>
        /// Nothing in this class assigns these fields. Unless they are set from outside, the
        /// numbers read as 0 and the strings as null.
        /// </summary>
        private UInt16 m_version;
        private UInt32 m_id;
        private String m_displayName;
        private String m_partNumber;

        /// <summary>
        /// Product version.
        /// </summary>
        public UInt16 Version
        {
            get
            {
                return m_version;
            }
        }

        /// <summary>
        /// Dorleren's unique identifier associated with this product.
        /// </summary>
        public UInt32 Id
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Suggested name to use when displaying this device to the user.
        /// </summary>
        public String DisplayName
        {
            get
            {
                return m_displayName;
            }
        }

        /// <summary>
        /// The product's part number.
        /// </summary>
        public String PartNumber
        {
            get
            {
                return m_partNumber;
            }
        }
    }
}

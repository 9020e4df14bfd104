/*
 * Copies a server PurchasableProduct DTO into a serializable service type that holds its part
 * number and product groups.
 */
using System.Runtime.Serialization;
using Networking.Omt.Dto.MapUpdateService;

namespace Dorleren.Omt.Service.Update.Map
{
    [DataContract]
    public class PurchasableProduct : IExtensibleDataObject
    {
        [DataMember( Order=0, Name="PartNumber" )]
        private readonly string m_partNumber;

        [DataMember( Order=1, Name="ProductGroups" )]
        private readonly System.Collections.Generic.List<string> m_productGroups;


        public string PartNumber => m_partNumber;
        /// <summary>
        /// Returns the stored list itself rather than a read-only view, so callers can change the
        /// groups held here.
        /// </summary>
        public System.Collections.Generic.List<string> ProductGroups => m_productGroups;
        public ExtensionDataObject ExtensionData { get; set; }

        public PurchasableProduct( Networking.Omt.Dto.MapUpdateService.PurchasableProduct product )
        {
            // Only the DTO itself is required. A null part number is stored as it is.
            if ( product == null ) throw new System.ArgumentNullException( "product" );
            
            m_partNumber = product.PartNumber;
            
            // A null group list from the server becomes an empty list, and items are copied rather
            // than shared, so ProductGroups is never null after construction.
            m_productGroups = new System.Collections.Generic.List<string>();
            if ( product.ProductGroups != null ) {
                m_productGroups.AddRange( product.ProductGroups );
            }
        }
    }
}

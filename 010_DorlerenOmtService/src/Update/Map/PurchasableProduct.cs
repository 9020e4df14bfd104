using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// This class represents map content which can be purchased.
    /// </summary>
    [DataContract]
    public class PurchasableProduct : IExtensibleDataObject
    {
        /// <summary>
        /// The part number of the product.
        /// </summary>
        [DataMember(Order = 0, Name = "PartNumber")]
        private readonly string m_partNumber;

        /// <summary>
        /// A list of product names. (e.g. "blueChart g3")
        /// </summary>
        [DataMember(Order = 1, Name = "ProductGroups")]
        private readonly List<string> m_productGroups;

        /// <summary>
        /// Gets the part number of the product.
        /// </summary>
        public string PartNumber => m_partNumber;

        /// <summary>
        /// Gets product names. (e.g. "blueChart g3")
        /// </summary>
        public List<string> ProductGroups => m_productGroups;

        /// <summary>
        /// Gets a <see cref="ExtensionDataObject"/>, which contains data added through data-contract versioning
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Initializes a new instance of the PurchasableProduct class with the passed parameters
        /// </summary>
        /// <param name="product">The protobuf representation of the purchasable product.</param>
        public PurchasableProduct(Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate.PurchasableProduct product)
        {
            // Only the top-level argument is checked; a null part number is copied through
            // unchanged.
            if (null == product)
                throw new System.ArgumentNullException(nameof(product));

            m_partNumber = product.PartNumber;
            // The list is always created, even when the source has no groups, so ProductGroups is
            // never null and is empty in that case.
            m_productGroups = new List<string>();
            // The groups are copied into a new list, so later changes to the protobuf object's
            // list do not show up here.
            if (null != product.ProductGroups)
                m_productGroups.AddRange(product.ProductGroups);
            
        } // end method PurchasableProduct
    } // end class PurchasableProduct
} // end namespace Dorleren.Omt.Service.Update.Map

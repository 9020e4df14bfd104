/*
 * Copies the description, image address, name, part number and product type from a shop product
 * DTO into read-only properties for the UI layer.
 */
using DtoProductDetails = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop.ProductDetails;
using ProductType = Networking.Omt.Dto.ShopService.ProductType;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class ProductDetails
    {
      
       // Properties
        public string Description { get; }
        public string ImageUrl { get; }
        public string Name { get; }
        public string PartNumber { get; }
        public ProductType ProductType { get; }

        public ProductDetails(DtoProductDetails productDetailsDto)
        {
            // A null DTO is accepted rather than rejected, and every property keeps its default
            // value: null for the strings and the default of ProductType.
            if (productDetailsDto == null)
            {
                return;
            }
            Description = productDetailsDto.Description;
            ImageUrl = productDetailsDto.ImageUrl;
            Name = productDetailsDto.Name;
            PartNumber = productDetailsDto.PartNumber;
            ProductType = productDetailsDto.ProductType;
        }
    }
}

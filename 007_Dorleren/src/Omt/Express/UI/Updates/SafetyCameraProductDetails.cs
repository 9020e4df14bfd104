/*
 * Extends the product details with subscription fields from a safety-camera DTO, passing the same
 * DTO to the base constructor for the shared fields.
 */
using DtoSafetyCameraProductDetails = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc.SafetyCameraProductDetails;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class SafetyCameraProductDetails : ProductDetails
    {
        public int DurationInDays { get; }
        public bool IsTrial { get; }
        public string ProductId { get; }
        public string SubscriptionDescription { get; }

        public SafetyCameraProductDetails(DtoSafetyCameraProductDetails dto) : base(dto)
        {
            // The base has already accepted a null DTO, so here every property keeps its default:
            // 0 days, not a trial, and null strings.
            if (dto == null)
            {
                return;
            }
            DurationInDays = dto.DurationInDays;
            IsTrial = dto.IsTrial;
            ProductId = dto.ProductId;
            SubscriptionDescription = dto.SubscriptionDescription;
        }
    }
}

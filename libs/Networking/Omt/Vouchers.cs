/*
 * Looks up and redeems voucher codes by posting the request objects as JSON, signed in as the
 * client's unit.
 */
using System.Threading.Tasks;
using Networking.Omt.Dto.Vouchers;

namespace Networking.Omt
{
    /// <summary>
    /// Voucher codes for a unit's content.
    /// </summary>
    public interface IVouchers
    {
        Task<VoucherCodeDetailsResponse> GetVoucherCodeDetailsAsync(VoucherCodeDetailsRequest request);

        Task RedeemVoucherCodeAsync(RedeemVoucherCodeRequest request);
    }

    public class Vouchers : OmtClient, IVouchers
    {
        public Vouchers(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<VoucherCodeDetailsResponse> GetVoucherCodeDetailsAsync(VoucherCodeDetailsRequest request) =>
            PostAsync<VoucherCodeDetailsResponse>("voucher-service/details", request);

        /// <summary>
        /// Redeeming returns no data: the answer is read into object and dropped, and only an error
        /// status, thrown as an exception, tells the caller it failed.
        /// </summary>
        public Task RedeemVoucherCodeAsync(RedeemVoucherCodeRequest request) =>
            PostAsync<object>("voucher-service/redemptions", request);
    }
}

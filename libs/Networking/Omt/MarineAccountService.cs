/*
 * Registers chart cards and marine devices to a customer and lists the devices registered to that
 * customer. Each method is one request through ServiceClient to the OMT base URL. The client is
 * built with a customer GUID, so each request carries that customer's stored sign-in, and a 401
 * answer is thrown as ITAuthorizationException.
 */
using System.Threading.Tasks;
using Networking.Omt.Dto.MarineAccountService;

namespace Networking.Omt
{
    /// <summary>
    /// The marine devices and chart cards registered to a customer.
    /// </summary>
    public interface IMarineAccountService
    {
        Task<CardRegistration[]> RegisterCardsToCustomerAsync(string[] gmas);

        Task<DeviceRegistration[]> RegisterDevicesToCustomerAsync(long[] unitIds);

        Task<RegisteredDeviceCategory[]> GetRegisteredDevicesForCustomerAsync(string locale);
    }

    public class MarineAccountService : OmtClient, IMarineAccountService
    {
        public MarineAccountService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, CustomerGuid customerGuid = null)
            : base(clientInfo, authDataProvider, customerGuid: customerGuid)
        {
        }

        /// <summary>
        /// The card identifiers are posted as a JSON array, so an empty array posts [], and an
        /// empty answer body comes back as null.
        /// </summary>
        public Task<CardRegistration[]> RegisterCardsToCustomerAsync(string[] gmas) =>
            PostAsync<CardRegistration[]>("marine-account-service/customer/cards", gmas);

        public Task<DeviceRegistration[]> RegisterDevicesToCustomerAsync(long[] unitIds) =>
            PostAsync<DeviceRegistration[]>("marine-account-service/customer/devices", unitIds);

        public Task<RegisteredDeviceCategory[]> GetRegisteredDevicesForCustomerAsync(string locale) =>
            GetAsync<RegisteredDeviceCategory[]>("marine-account-service/customer/devices", ("locale", locale));
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.WhiteLabelCheckout;

namespace Dorleren.Omt.Service.Account
{
    #region Request and response objects
    /// <summary>
    /// Request object for <see cref="IAccountService.GetRegisteredDevicesForCustomer"/> corresponding to the response object <see cref="GetRegisteredDevicesForCustomerResponse"/>
    /// </summary>
    public class GetRegisteredDevicesForCustomerRequest
    {
        /// <summary>
        /// Returns all devices if CustomerGui is <see langword="null"/>
        /// </summary>
        public string CustomerGuid { get; set; }

        /// <summary>
        /// The locale to use in retrieving the product file.
        /// </summary>
        public string Locale { get; set; }
    }

    /// <summary>
    /// Represents a category which contains a list of registered devices
    /// </summary>
    [DataContract(Name = "RegisteredDeviceCategory")]
    public class RegisteredDeviceCategory
    {
        /// <summary>
        /// Held privately so callers only reach the devices through the read-only Devices view; the
        /// category cannot be changed after construction.
        /// </summary>
        [DataMember(Order = 1, Name = "Devices")] private readonly List<RegisteredDevice> m_devices;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="categoryName">This is the specific name of the category (e.g. "Vehicles"). This name should be localized.</param>
        /// <param name="devices">This is the collection of devices which are in this category</param>
        public RegisteredDeviceCategory(string categoryName, IEnumerable<RegisteredDevice> devices)
        {
            // The name is stored as given, with no null or empty check, so CategoryName may be
            // null.
            CategoryName = categoryName;
            // A null device sequence becomes an empty list, so Devices is never null and callers
            // can enumerate it without a check. ToList copies the sequence once, so later changes
            // to the caller's collection, or a deferred query being run again, do not alter the
            // category.
            m_devices = devices?.ToList() ?? Enumerable.Empty<RegisteredDevice>().ToList();
        }

        /// <summary>
        /// The specific name of the category (e.g. "Vehicles"). This name should be localized.
        /// </summary>
        [DataMember(Order = 0)]
        public string CategoryName { get; private set; }

        /// <summary>
        /// The devices which exist in this category.
        /// </summary>
        public IReadOnlyList<RegisteredDevice> Devices => m_devices.AsReadOnly();
    }

    /// <summary>
    /// Response object for <see cref="IAccountService.GetRegisteredDevicesForCustomer"/> corresponding to the request object <see cref="GetRegisteredDevicesForCustomerRequest"/>
    /// </summary>
    [DataContract(Name = "GetRegisteredDevicesForCustomerResponse")]
    public class GetRegisteredDevicesForCustomerResponse
    {
        /// <summary>
        /// Kept private and exposed only through the read-only DeviceCategories view, so the
        /// response cannot be changed after construction.
        /// </summary>
        [DataMember(Order = 0, Name = "DeviceCategories")] private readonly List<RegisteredDeviceCategory> m_deviceCategories;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceCategories">The devices in separate categories</param>
        public GetRegisteredDevicesForCustomerResponse(IEnumerable<RegisteredDeviceCategory> deviceCategories)
        {
            // A null category sequence yields an empty list, so DeviceCategories is never null. A
            // response with no categories and one built from null look the same to callers. The
            // copy also fixes the contents when the response is built.
            m_deviceCategories = deviceCategories?.ToList() ?? new List<RegisteredDeviceCategory>();
        }

        /// <summary>
        /// Gets the devices in separate categories
        /// </summary>
        public IReadOnlyList<RegisteredDeviceCategory> DeviceCategories => 
            m_deviceCategories.AsReadOnly();
    }

    /// <summary>
    /// Response object for <see cref="IAccountService.RemoveAccountAsync"/> corresponding to the request object <see cref="RemoveAccountRequest"/>
    /// </summary>
    [DataContract(Name = "RemoveAccountResponse"), KnownType(typeof(Account))]
    public class RemoveAccountResponse : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the accounts after the user information has been removed
        /// </summary>
        [DataMember(Order = 0, Name = "Accounts")] private readonly List<IAccount> m_accounts;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="accounts">Updated list of accounts after user information has been removed</param>
        public RemoveAccountResponse(IEnumerable<IAccount> accounts)
        {
            // A null accounts sequence becomes an empty list, so Accounts is never null after
            // construction. Because the field is a serialized DataMember named "Accounts", its
            // type is the interface IAccount; the KnownType(typeof(Account)) on the class is what
            // lets the serializer handle the concrete Account held in that list. If a different
            // IAccount implementation is placed here, it also needs a known-type declaration.
            m_accounts = accounts?.ToList() ?? Enumerable.Empty<IAccount>().ToList();
        }

        /// <summary>
        /// Gets the accounts after the user information has been removed
        /// </summary>
        public IReadOnlyList<IAccount> Accounts => m_accounts.AsReadOnly();

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Response object for <see cref="IAccountService.RemoveDeviceFromAccountAsync"/> corresponding to the request object <see cref="RemoveDeviceFromAccountRequest"/>
    /// </summary>
    [DataContract(Name = "RemoveDeviceFromAccountResponse"), KnownType(typeof(Account))]
    public class RemoveDeviceFromAccountResponse : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the account from which the device was removed
        /// </summary>
        [DataMember(Order = 0, Name = "Account")] private readonly IAccount m_account;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDeviceFromAccountResponse"/> class
        /// </summary>
        /// <param name="account">The account from which the device was removed</param>
        public RemoveDeviceFromAccountResponse(IAccount account)
        {
            // A null account is rejected here, so the constructor never leaves Account null. The
            // field is also a DataMember of interface type, so serialization relies on the
            // KnownType(typeof(Account)) declared on the class. An IAccount of any other concrete
            // type also needs a matching known-type entry.
            if (account == null) { throw new ArgumentNullException(nameof(account)); }
            // Stored as given, not copied. Because IAccount exposes only getters and returns new
            // objects from AsSignedOut and WithEmail, the response keeps whatever account instance
            // the caller passed in.
            m_account = account;
        }

        /// <summary>
        /// Gets the account from which the device was removed
        /// </summary>
        public IAccount Account => m_account;

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }
    }
    #endregion

    #region Service definition
    #endregion

    #region Enumerations
    /// <summary>
    /// Status codes representing the results of the Register Cards request.
    /// </summary>
    public enum RegisterCardStatusCode
    {
        /// <summary>
        ///Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        ///Success: The ProductID has been registered and new content has been downloaded.
        /// </summary>
        Success = 1,
        /// <summary>
        ///Success: No new content to download for the ProductID being registered.
        /// </summary>
        SuccessNoContentAdded = 2,
        /// <summary>
        ///Failure: The ProdcutID is already registered to this customer. The request is ignored.
        /// </summary>
        FailedAlreadyRegistered = 3,
        /// <summary>
        ///Failure: This is an RMU card, but the RMU has no predecessor on this account.
        /// </summary>
        RmuNoPredecessor = 4
    }

    /// <summary>
    /// Status codes representing the results of the Register Device request.
    /// </summary>
    public enum RegisterDeviceStatusCode
    {
        /// <summary>
        ///Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        ///Success: The UnitID has been registered and new content has been downloaded.
        /// </summary>
        SuccessContentAdded = 1,
        /// <summary>
        ///Success: No new content to download for the UnitId being registered.
        /// </summary>
        SuccessNoContentAdded = 2,
        /// <summary>
        ///Failure: The UnitID is already registered to this customer. If UnitID is already registered, fail immediately and return a successful response. The retail purchase may have already included the UnitID registration.
        /// </summary>
        FailedAlreadyRegistered = 3
    }
    #endregion
}

/*
 * Codes for a customer account's state; Normal is zero, the default.
 */
namespace Dorleren.Omt.Service.Marine
{
    public enum CustomerAccountCode
    {
        Normal = 0,
        OverRegistrationLimit = 1,
        OverRegistrationHistoryLimit = 2,
        NoRegisteredDevices = 3,
    }
}

/*
 * Read-only view of an account: customer id string, device unit ids, vessel name and country.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.WhiteLabelCheckout;

namespace Dorleren.Omt.Service.Account
{
    public interface IAccount
    {
        string CustomerGuid { get; }
        IReadOnlyList<uint> Devices { get; }
        string VesselName { get; }
        ICountry Country { get; }
    }
}

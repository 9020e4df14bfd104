/*
 * Plain request pairing a customer guid with the Gmas strings to register to that customer.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Account
{
    public class RegisterCardsToCustomerRequest
    {
        public string CustomerGuid
        {
            get;
            set;
        }

        public List<string> Gmas
        {
            get;
            set;
        }
    }
}

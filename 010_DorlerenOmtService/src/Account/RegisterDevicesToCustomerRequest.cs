/*
 * Plain request pairing a customer guid with the unit ids, held as long values, to register.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Account
{
    public class RegisterDevicesToCustomerRequest
    {
        public string CustomerGuid
        {
            get;
            set;
        }

        public List<long> UnitIds
        {
            get;
            set;
        }
    }
}

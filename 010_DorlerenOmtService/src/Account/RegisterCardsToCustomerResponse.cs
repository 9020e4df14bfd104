/*
 * Reports one status code per Gmas key after card registration.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Account
{
    public class RegisterCardsToCustomerResponse
    {
        private readonly Dictionary<string, RegisterCardStatusCode> m_gmaStatusCodes;

        public IDictionary<string, RegisterCardStatusCode> GmaStatusCodes
        {
            get { return m_gmaStatusCodes; }
        }

        public RegisterCardsToCustomerResponse(Dictionary<string, RegisterCardStatusCode> gmaStatusCodes)
        {
            // Null becomes an empty dictionary; otherwise the caller's dictionary is kept and
            // exposed as is.
            m_gmaStatusCodes = gmaStatusCodes ?? new Dictionary<string, RegisterCardStatusCode>();
        }
    }
}

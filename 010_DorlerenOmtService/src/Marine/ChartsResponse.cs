using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents the response to a request for charts.
    /// </summary>
    [DataContract]
    public class ChartsResponse
    {
        [DataMember(Order = 0, Name = "Charts")]
        private readonly List<Chart> m_charts;
        [DataMember(Order = 1, Name = "AccountStatus")]
        private readonly CustomerAccountStatus m_accountStatus;
        /// <summary>
        /// Null when no timestamp is given; nothing here forces its Kind to UTC.
        /// </summary>
        [DataMember(Order = 2, Name = "UtcTimestamp")]
        private readonly DateTime? m_utcTimestamp;

        public IReadOnlyList<Chart> Charts
        {
            get { return m_charts.AsReadOnly(); }
        }

        public CustomerAccountStatus AccountStatus
        {
            get { return m_accountStatus; }
        }

        public DateTime? UtcTimestamp
        {
            get { return m_utcTimestamp; }
        }

        /// <summary>
        /// Constructor for a ChartsResponse.
        /// </summary>
        /// <param name="charts">The charts.</param>
        /// <param name="accountStatus">The customer account status.</param>
        /// <param name="utcTimestamp">The UTC timestamp.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="accountStatus"/> is null.</exception>
        public ChartsResponse(IEnumerable<Chart> charts, CustomerAccountStatus accountStatus, DateTime? utcTimestamp)
        {
            // The account status is required, while a null chart list becomes an empty list, so
            // neither Charts nor AccountStatus is ever null.
            if (accountStatus == null)
            {
                throw new ArgumentNullException("accountStatus");
            }

            m_charts = charts != null ? charts.ToList() : new List<Chart>();
            m_accountStatus = accountStatus;
            m_utcTimestamp = utcTimestamp;
        }
    }
}

using System;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// This class wraps the status code of the customers account
    /// information. There are occasions where calls to the server return
    /// error results as the result of customer account issues. One
    /// example of this would be a fetch permissions call. This call
    /// interactions the customer authentication credentials with known
    /// permissions granted to a specific unit. The customer credentials,
    /// which represent what the customer purchased may be invalid. The
    /// credentials may specific chart XYZ while the server sees that the
    /// credentials provided by the customer are out of date, expired,
    /// invalid, etc.
    /// </summary>
    public class CustomerAccountFault
    {
        /// <summary>
        /// The reason the customer account fault occurred
        /// </summary>
        public CustomerAccountCode AccountStatus{get{ return m_status;}}
        readonly CustomerAccountCode m_status;

        /// <summary>
        /// Construct a new CustomerAccountFault
        /// </summary>
        /// <param name="status">Not Normal</param>
        public CustomerAccountFault(CustomerAccountCode status)
        {
            // Normal is rejected, so a fault always carries an actual error code.
            if (status == CustomerAccountCode.Normal)
                throw new ArgumentException(string.Format("{0} must be an error code", status));
            // Read-only after construction.
            m_status = status;
        }
    }
}

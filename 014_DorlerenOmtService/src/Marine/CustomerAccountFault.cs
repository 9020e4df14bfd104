namespace Dorleren.Omt.Service.Marine
{
    public class CustomerAccountFault
    {
        readonly CustomerAccountCode m_status;
        public CustomerAccountCode AccountStatus { get { return this.m_status; } }
        /// <summary>
        /// Normal is rejected because a fault must always carry an actual error code.
        /// </summary>
        public CustomerAccountFault(CustomerAccountCode status)
        {
            if (status == CustomerAccountCode.Normal)
            {
                throw new System.ArgumentException(string.Format("{0} must be an error code", status));
            }
            this.m_status = status;
        }
    }
}

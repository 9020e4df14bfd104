namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// Contains an Account, meant to represent an Account
    /// </summary>
    public class GetAccountResponse 
    {
        private readonly IAccount m_account;

        public IAccount Account
        {
            get { return m_account; }
        }

        /// <summary>
        /// The account is stored as given and may be null.
        /// </summary>
        public GetAccountResponse(IAccount account)
        {
            m_account = account;
        }
    }
}

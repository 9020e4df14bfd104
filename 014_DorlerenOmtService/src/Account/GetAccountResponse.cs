namespace Dorleren.Omt.Service.Account
{
    ///<summary>
    ///     This is the response to a get account call. The account service
    ///     should return the requested account if the operation was successful.
    ///     If an exception was thrown, it explains why the operation is unsuccessful.
    ///</summary>
    public class GetAccountResponse
    {
        private readonly IAccount m_account;
        public IAccount Account
        {
            get { return m_account; }
        }

        /// <summary>
        /// Unlike the add and remove responses, this one accepts null, so Account may be null.
        /// </summary>
        public GetAccountResponse(IAccount account)
        {
            m_account = account;
        }
    }
}

using System;

namespace Dorleren.Omt.Express.UI.Sso
{
    /// <summary>
    /// Represents information about a login that can be used to determine how to handle
    /// further flow.
    /// </summary>
    [Flags]
    public enum SsoState
    {
        /// <summary>
        /// There was no state.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates whether the authentication service is in the process of creating a new account.
        /// </summary>
        IsCreatingAccount = 1 << 0,

        /// <summary>
        /// Indicates whether the authentication service can create a new account.
        /// </summary>
        CanCreateAccount = 1 << 1,

        /// <summary>
        /// A state to be used when all state is valid.
        /// </summary>
        Full = SsoState.IsCreatingAccount | SsoState.CanCreateAccount
    }
}

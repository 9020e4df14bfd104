using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.WhiteLabelCheckout;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// Representation of account information
    /// </summary>
    public interface IAccount
    {
        /// <summary> Gets the Customer Guid for the account </summary>
        string CustomerGuid { get; }

        /// <summary> Gets the Email for the account </summary>
        string Email { get; }

        /// <summary> Gets the oauth token for the account </summary>
        string OAuthToken { get; }

        /// <summary> Gets the oauth refresh token for the account </summary>
        string OAuthRefreshToken { get; }

        /// <summary> Gets the oauth token type for the account </summary>
        string OAuthTokenType { get; }

        /// <summary> Gets the oauth token expiresin for the account </summary>
        DateTime Expiration {  get; }

        /// <summary> Gets the list of registered devices for the account </summary>
        IReadOnlyList<uint> Devices { get; }

        /// <summary> Gets the VesselName for the account </summary>
        string VesselName { get; }

        /// <summary> Gets the whitelabeling checkout country</summary>
        ICountry Country { get; }

        /// <summary> Gets the last login UTC time for the account </summary>
        DateTime LastLogin { get; }

        /// <summary> Gets whether the user is idle from logging in for a significant period of time. Helps oauth properly determine if an offline token exchange is needed </summary>
        bool LoginIsIdle { get; }

        /// <summary>
        /// Returns new account information indicating that the account has been signed out (all sensitive data wiped)
        /// </summary>
        /// <returns> The account which has been signed out </returns>
        IAccount AsSignedOut();

        /// <summary>
        /// Returns new account information with the provided email address
        /// </summary>
        /// <param name="email">The email to store in the returned value</param>
        /// <returns>A new account with the specified email</returns>
        IAccount WithEmail(string email);
    }
}

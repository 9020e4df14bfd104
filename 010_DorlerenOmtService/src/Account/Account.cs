using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.WhiteLabelCheckout;

namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// Country is stored through ICountry, so KnownType tells the serializer which concrete type it
    /// may meet. Fields are set directly during deserialization and the constructor checks do not
    /// run then.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Service.WhiteLabelCheckout.Country))]
    public class Account : IAccount, IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "CustomerGuid")]
        private readonly string m_customerGuid;

        [DataMember(Order = 1, Name = "Email")]
        private readonly string m_email;

        [DataMember(Order = 2, Name = "OAuthToken")]
        private readonly string m_oauthToken;

        [DataMember(Order = 3, Name = "OAuthRefreshToken")]
        private readonly string m_oauthRefreshToken;

        [DataMember(Order = 4, Name = "OAuthTokenType")]
        private readonly string m_oauthTokenType;

        [DataMember(Order = 5, Name = "Expiration")]
        private readonly DateTime m_expiration;

        /// <summary>
        /// Unit ids of the devices on this account.
        /// </summary>
        [DataMember(Order = 6, Name = "Devices")]
        private readonly List<uint> m_devices;

        [DataMember(Order = 7, Name = "VesselName")]
        private readonly string m_vesselName;

        [DataMember(Order = 8, Name = "Country")]
        private readonly ICountry m_country;

        [DataMember(Order = 9, Name = "LastLogin")]
        private readonly DateTime m_lastLogin;

        /// <summary>
        /// Data Contract / Serialization Extensibility
        /// http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Customer Guid associated with these credentials
        /// </summary>
        public string CustomerGuid
        {
            get { return m_customerGuid; }
        }

        /// <summary>
        /// Gets the Email associated with these credentials
        /// </summary>
        public string Email
        {
            get { return m_email; }
        }

        /// <summary>
        /// Gets the OAuth Token associated with these credentials
        /// </summary>
        public string OAuthToken
        {
            get { return m_oauthToken; }
        }

        /// <summary>
        /// Gets the OAuth Refresh Token associated with these credentials
        /// </summary>
        public string OAuthRefreshToken
        {
            get { return m_oauthRefreshToken; }
        }

        /// <summary>
        /// Gets the OAuth Token Type associated with these credentials
        /// </summary>
        public string OAuthTokenType
        {
            get { return m_oauthTokenType; }
        }

        /// <summary>
        /// Gets the OAuth Expiration Date associated with these credentials
        /// </summary>
        public DateTime Expiration
        {
            get { return m_expiration; }
        }

        /// <summary>
        /// Gets the list of Device IDs associated with the account
        /// </summary>
        public IReadOnlyList<uint> Devices
        {
            get { return m_devices.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the vessel name associated with the account
        /// </summary>
        public string VesselName
        {
            get
            {
                return m_vesselName;
            }
        }

        /// <summary>
        /// Gets the country associated with the account
        /// </summary>
        public ICountry Country
        {
            get
            {
                return m_country;
            }
        }

        /// <summary>
        /// Gets the time of the latest login
        /// </summary>
        public DateTime LastLogin
        {
            get { return m_lastLogin; }
        }

        /// <summary>
        /// True once more than one hour has passed since LastLogin. The comparison is against
        /// DateTime.UtcNow, so LastLogin must be stored in UTC or the result is shifted by the
        /// local offset.
        /// </summary>
        public bool LoginIsIdle
        {
            get
            {
                // For example, a LastLogin of 10:00 UTC reads as idle from just after 11:00 UTC.
                return DateTime.UtcNow - m_lastLogin > TimeSpan.FromHours(1);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Account"/> class.
        /// </summary>
        /// <param name="customerGuid">Customer id frm the GCN server</param>
        /// <param name="email">User name for the GCN login</param>
        /// <param name="oauthToken">OAUTH2 token</param>
        /// <param name="oauthRefreshToken">OAUTH2 refresh token</param>
        /// <param name="oauthTokenType">OAUTH2 token type</param>
        /// <param name="expiration">OAUTH2 token expiration</param>
        /// <param name="devices">Units ids of associated devices</param>
        /// <param name="vesselName">Vessel Name</param>
        /// <param name="country">Country</param>
        /// <param name="lastLogin">Last time account logged in</param>
        public Account(
            string customerGuid,
            string email,
            string oauthToken,
            string oauthRefreshToken,
            string oauthTokenType,
            DateTime expiration,
            IEnumerable<uint> devices,
            string vesselName,
            ICountry country,
            DateTime lastLogin)
        {
            // The string arguments must be non-null but may be empty. AsSignedOut depends on this
            // because it passes empty token strings.
            m_customerGuid = customerGuid ?? throw new ArgumentNullException("customerGuid");
            m_email = email ?? throw new ArgumentNullException("email");
            m_oauthToken = oauthToken ?? throw new ArgumentNullException("oauthToken");
            m_oauthRefreshToken = oauthRefreshToken ?? throw new ArgumentNullException("oauthRefreshToken");
            m_oauthTokenType = oauthTokenType ?? throw new ArgumentNullException("oauthTokenType");
            m_expiration = expiration;
            // A null device list becomes empty.
            devices = devices ?? Enumerable.Empty<uint>();
            // A List argument is kept rather than copied, so later changes the caller makes to it
            // show through Devices. Other sequences are copied once.
            m_devices = devices as List<uint> ?? devices.ToList();
            m_vesselName = vesselName ?? throw new ArgumentNullException("vesselName");
            m_country = country ?? throw new ArgumentNullException("country");
            m_lastLogin = lastLogin;
        }

        /// <summary>
        /// Creates an IAccount with empty authentication information
        /// </summary>
        public IAccount AsSignedOut()
        {
            // Keeps identity, devices, vessel, country and last login while blanking the tokens
            // and setting Expiration to DateTime.MinValue. Devices is a read-only wrapper, so the
            // new account gets its own copy.
            return new Account(CustomerGuid, Email, string.Empty, string.Empty, string.Empty, DateTime.MinValue, Devices, VesselName, Country, LastLogin);
        }

        /// <summary>
        /// Creates an IAccount identical to this one but with a new email
        /// </summary>
        public IAccount WithEmail(string email)
        {
            // Everything except the email is carried over. A null email throws
            // ArgumentNullException.
            return new Account(CustomerGuid, email, OAuthToken, OAuthRefreshToken, OAuthTokenType, Expiration, Devices, VesselName, Country, LastLogin);
        }
    }
}

/*
 * Wire and file form of a proxy choice, serialized through data contract attributes on its private
 * readonly fields and read through matching getters.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Configuration
{
    [DataContract]
    public class ProxyInfo
    {
        /// <summary>
        /// The explicit Name values fix the serialized element names, so renaming a field does not
        /// change the stored format.
        /// </summary>
        [DataMember(Order = 0, Name = "SelectedOption")]
        private readonly ProxyOption m_selectedOption;

        [DataMember(Order = 1, Name = "Url")]
        private readonly Uri m_url;

        [DataMember(Order = 3, Name = "Username")]
        private readonly string m_username;

        [DataMember(Order = 4, Name = "Password")]
        private readonly string m_password;

        public ProxyOption SelectedOption => m_selectedOption;
        public Uri Url => m_url;
        public string Username => m_username;
        public string Password => m_password;
    }
}

/*
 * protobuf-net contracts for the OAuth data written to a device. Data pairs a location with a
 * CredentialsType that holds the consumer key and secret and the OAuth token and secret.
 * SetupDevice carries a single flag. Each class keeps undeclared fields through IExtensible.
 */
using ProtoBuf;

namespace WBL.Proto.Oauth
{
    /// <summary>
    /// Four string fields numbered 1 to 4; a null string is left off the wire, and a missing one
    /// decodes as null.
    /// </summary>
    [ProtoContract]
    public class CredentialsType : IExtensible
    {
        private IExtension _extensionData;

        [ProtoMember(1, Name = @"consumer_key")]
        public string ConsumerKey { get; set; }

        [ProtoMember(2, Name = @"consumer_secret")]
        public string ConsumerSecret { get; set; }

        [ProtoMember(3, Name = @"oauth_token")]
        public string OauthToken { get; set; }

        [ProtoMember(4, Name = @"oauth_secret")]
        public string OauthSecret { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
    }

    /// <summary>
    /// The OAuth file written to a device: where its credentials work and the credentials.
    /// </summary>
    [ProtoContract]
    public class Data : IExtensible
    {
        private IExtension _extensionData;

        [ProtoMember(1, Name = @"location")]
        public LocationType Location { get; set; }

        /// <summary>
        /// A message field: it is null until a credentials field is read or assigned.
        /// </summary>
        [ProtoMember(2, Name = @"credentials")]
        public CredentialsType Credentials { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
    }

    /// <summary>
    /// The device's setup file, which says whether it still needs OAuth credentials.
    /// </summary>
    [ProtoContract]
    public class SetupDevice : IExtensible
    {
        private IExtension _extensionData;

        /// <summary>
        /// A bool field, so an absent value decodes as false.
        /// </summary>
        [ProtoMember(1, Name = @"needs_credentials")]
        public bool NeedsCredentials { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
    }
}

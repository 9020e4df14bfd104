/*
 * Defines the protobuf-net message contracts for exchanging Wi-Fi setup data, one class per
 * message plus the SecurityType enum. WifiSetupAgent and WifiSetupDevice are the top-level
 * messages: they nest OAuthCredentials, Limits and lists of ScannedAccessPoint or
 * StoredAccessPoint, so serializing either walks the whole tree by tag number. Every class
 * implements IExtensible so fields from unknown tags survive a read followed by a write. The tag
 * numbers in the ProtoMember attributes form the wire format and must stay unchanged for existing
 * data to keep decoding.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dorleren.Omt.Express.UI.Wifi
{

    /// <summary>
    /// Groups four strings that are all marked IsRequired, so protobuf-net writes each of them even
    /// when it holds its default value.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="OAuthCredentials")]
    public class OAuthCredentials : global::ProtoBuf.IExtensible
    {
      private string _consumer_key;
      [ProtoMember(1, IsRequired = true, Name="consumer_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string consumer_key
      {
        get { return _consumer_key; }
        set { _consumer_key = value; }
      }
      private string _consumer_secret;
      [ProtoMember(2, IsRequired = true, Name="consumer_secret", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string consumer_secret
      {
        get { return _consumer_secret; }
        set { _consumer_secret = value; }
      }
      private string _oauth_token;
      [ProtoMember(3, IsRequired = true, Name="oauth_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string oauth_token
      {
        get { return _oauth_token; }
        set { _oauth_token = value; }
      }
      private string _oauth_secret;
      [ProtoMember(4, IsRequired = true, Name="oauth_secret", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string oauth_secret
      {
        get { return _oauth_secret; }
        set { _oauth_secret = value; }
      }
      /// <summary>
      /// Lazily created store for unrecognized fields; the shared Extensible helper creates it only
      /// when createIfMissing is true, so a message without unknown fields carries no extra object.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Describes one access point as seen in a scan; WifiSetupDevice carries a list of these.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="ScannedAccessPoint")]
    public class ScannedAccessPoint : global::ProtoBuf.IExtensible
    {
      private string _ssid;
      [ProtoMember(1, IsRequired = true, Name="ssid", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string ssid
      {
        get { return _ssid; }
        set { _ssid = value; }
      }
      /// <summary>
      /// OPEN is enum value 0, so a new instance matches what a reader sees when the number is
      /// zero.
      /// </summary>
      private SecurityType _security_type = SecurityType.OPEN;
      /// <summary>
      /// TwosComplement writes the enum's numeric value as a plain varint; a value outside the
      /// enum's members still round-trips as a number.
      /// </summary>
      [ProtoMember(2, IsRequired = true, Name="security_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public SecurityType security_type
      {
        get { return _security_type; }
        set { _security_type = value; }
      }
      private byte[] _mac_address;
      [ProtoMember(3, IsRequired = true, Name="mac_address", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public byte[] mac_address
      {
        get { return _mac_address; }
        set { _mac_address = value; }
      }
      private int _signal_strength = default(int);
      /// <summary>
      /// Optional with a default of 0, so a strength of exactly 0 is left off the wire and reads
      /// back as 0. A negative int such as -60 encoded as TwosComplement takes ten bytes, because
      /// the signed value is sign-extended to 64 bits.
      /// </summary>
      [ProtoMember(4, IsRequired = false, Name="signal_strength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(int))]
      public int signal_strength
      {
        get { return _signal_strength; }
        set { _signal_strength = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Describes a saved network; appears in both WifiSetupAgent and WifiSetupDevice, so changes to
    /// it affect both messages.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="StoredAccessPoint")]
    public class StoredAccessPoint : global::ProtoBuf.IExtensible
    {
      private string _ssid;
      [ProtoMember(1, IsRequired = true, Name="ssid", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string ssid
      {
        get { return _ssid; }
        set { _ssid = value; }
      }
      /// <summary>
      /// Nullable backing field lets the getter tell "never set" apart from OPEN, though callers
      /// always see OPEN in both cases.
      /// </summary>
      private SecurityType? _security_type;
      [ProtoMember(2, IsRequired = true, Name="security_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public SecurityType security_type
      {
          get { return (SecurityType)(_security_type ?? SecurityType.OPEN); }
          set { _security_type = value; }
      }
      private bool _favorite = default(bool);
      /// <summary>
      /// Optional with a default of false: only a true value is written.
      /// </summary>
      [ProtoMember(3, IsRequired = false, Name="favorite", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(default(bool))]
      public bool favorite
      {
        get { return _favorite; }
        set { _favorite = value; }
      }
      private ulong _timestamp = default(ulong);
      /// <summary>
      /// Unsigned 64-bit varint; 0 is the default and is omitted when serialized.
      /// </summary>
      [ProtoMember(4, IsRequired = false, Name="timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(ulong))]
      public ulong timestamp
      {
        get { return _timestamp; }
        set { _timestamp = value; }
      }
      private byte[] _password;
      /// <summary>
      /// A DefaultValue of null means the field is written only when an array is assigned; an empty
      /// array is still a non-null value.
      /// </summary>
      [ProtoMember(5, IsRequired = false, Name="password", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
      public byte[] password
      {
        get { return _password; }
        set { _password = value; }
      }
      private byte[] _mac_address;
      [ProtoMember(6, IsRequired = false, Name="mac_address", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
      public byte[] mac_address
      {
        get { return _mac_address; }
        set { _mac_address = value; }
      }
      /// <summary>
      /// Nullable backing for a required field. The getter turns "unset" into 0, so a new
      /// StoredAccessPoint reports password_len == 0 while the field has not been assigned.
      /// </summary>
      private int? _password_len;
      [ProtoMember(7, IsRequired = true, Name="password_len", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int password_len
      {
        // Coalesces to 0, so callers cannot tell an explicit 0 from a missing value.
        get { return (int)(_password_len ?? 0); }
        set { _password_len = value; }
      }
      /// <summary>
      /// Same pattern as password_len: an unset value reads as false.
      /// </summary>
      private bool? _password_is_hex;
      [ProtoMember(8, IsRequired = true, Name="password_is_hex", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool password_is_hex
      {
        get { return (bool)(_password_is_hex ?? default(bool)); }
        set { _password_is_hex = value; }
      }

      /// <summary>
      /// Unlike the other optional members, tag 9 is an auto-property with no DefaultValue
      /// attribute and no explicit backing field.
      /// </summary>
      [ProtoMember(9, IsRequired = false, Name="status_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public global::fitness.StatusType status_type { get; set; }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Two optional counts, each defaulting to 0 and omitted from the wire when 0, so a Limits with
    /// both counts at 0 serializes to no bytes.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="Limits")]
    public class Limits : global::ProtoBuf.IExtensible
    {
      private int _max_access_points = default(int);
      [ProtoMember(1, IsRequired = false, Name="max_access_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(int))]
      public int max_access_points
      {
        get { return _max_access_points; }
        set { _max_access_points = value; }
      }
      private int _max_favorites = default(int);
      [ProtoMember(2, IsRequired = false, Name="max_favorites", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(default(int))]
      public int max_favorites
      {
        get { return _max_favorites; }
        set { _max_favorites = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Top-level message holding credentials, saved networks, limits and a location setting;
    /// credentials and limits stay null unless assigned.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="WifiSetupAgent")]
    public class WifiSetupAgent : global::ProtoBuf.IExtensible
    {

      /// <summary>
      /// Nested message; while null it is skipped on write, and after a read it stays null if tag 1
      /// was absent.
      /// </summary>
      private OAuthCredentials _credentials = null;
      [ProtoMember(1, IsRequired = false, Name="credentials", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
      public OAuthCredentials credentials
      {
        get { return _credentials; }
        set { _credentials = value; }
      }
      /// <summary>
      /// Getter-only, readonly list: callers add items instead of replacing the list, and
      /// deserialization appends each repeated tag 2 entry to this same instance.
      /// </summary>
      private readonly List<StoredAccessPoint> _stored_aps = new List<StoredAccessPoint>();
      [ProtoMember(2, Name="stored_aps", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<StoredAccessPoint> stored_aps
      {
        get { return _stored_aps; }
      }

      private Limits _limits = null;
      [ProtoMember(3, IsRequired = false, Name="limits", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
      public Limits limits
      {
        get { return _limits; }
        set { _limits = value; }
      }

      /// <summary>
      /// Auto-property enum at tag 4 with no DefaultValue attribute, stored with the same varint
      /// encoding as the other enums.
      /// </summary>
      [ProtoMember(4, IsRequired = false, Name="gcs_location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public global::fitness.GcsLocationType gcs_location { get; set; }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Top-level message carrying scan results, saved networks, limits and a credentials flag;
    /// compared with WifiSetupAgent it shares tags 2 and 3 but has no credentials object.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name="WifiSetupDevice")]
    public class WifiSetupDevice : global::ProtoBuf.IExtensible
    {

      /// <summary>
      /// Repeated field backed by a list that is never reassigned; each scanned entry is appended
      /// in wire order.
      /// </summary>
      private readonly List<ScannedAccessPoint> _scanned_aps = new List<ScannedAccessPoint>();
      [ProtoMember(1, Name="scanned_aps", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<ScannedAccessPoint> scanned_aps
      {
        get { return _scanned_aps; }
      }

      private readonly List<StoredAccessPoint> _stored_aps = new List<StoredAccessPoint>();
      [ProtoMember(2, Name="stored_aps", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public List<StoredAccessPoint> stored_aps
      {
        get { return _stored_aps; }
      }

      private Limits _limits = null;
      [ProtoMember(3, IsRequired = false, Name="limits", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
      public Limits limits
      {
        get { return _limits; }
        set { _limits = value; }
      }
      /// <summary>
      /// Optional with a default of false, so only a true value is written.
      /// </summary>
      private bool _needs_credentials = default(bool);
      [ProtoMember(4, IsRequired = false, Name="needs_credentials", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(default(bool))]
      public bool needs_credentials
      {
        get { return _needs_credentials; }
        set { _needs_credentials = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wire values are the numbers assigned below; renaming a member keeps data compatible, but
    /// renumbering changes what stored bytes decode to.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name="SecurityType")]
    public enum SecurityType
    {
            
      [global::ProtoBuf.ProtoEnum(Name="OPEN")]
      OPEN = 0,
            
      [global::ProtoBuf.ProtoEnum(Name="WEP")]
      WEP = 1,
            
      [global::ProtoBuf.ProtoEnum(Name="WPA")]
      WPA = 2,
            
      [global::ProtoBuf.ProtoEnum(Name="WPA2")]
      WPA2 = 3,

      /// <summary>
      /// Value 4 is the highest defined member.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name="Unknown")]
      Unknown = 4
    }

}

 /*
  * Message contracts for listing, deleting and updating Connect IQ apps, serialized with
  * protobuf-net and also readable by DataContractSerializer through matching Order values.
  * ConnectIQInstalledAppsService holds six nullable message members, and protobuf-net writes only
  * those that are not null. Requests pair with responses by field number: 1 and 2 for listing, 3
  * and 4 for deleting, 5 and 6 for updating. Nothing here stops several members being set at once.
  * Every class implements IExtensible, so fields with tags it does not declare survive a
  * read-and-write round trip.
  */
 namespace TELDARIO.Proto.ConnectIQInstalledApps
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ConnectIQInstalledAppsService")]
  [global::System.Runtime.Serialization.DataContract(Name=@"ConnectIQInstalledAppsService")]
    public partial class ConnectIQInstalledAppsService : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Leaves all six members null, so an instance serialized before anything is assigned produces
    /// an empty message.
    /// </summary>
    public ConnectIQInstalledAppsService() {}
    
    /// <summary>
    /// A null member is not written; after a read it stays null unless tag 1 was in the input.
    /// </summary>
    private GetInstalledAppsRequest _get_installed_apps_request = null;
    /// <summary>
    /// The protobuf tag and the DataMember Order must stay equal so both serializers agree;
    /// changing a tag breaks compatibility with peers already using this layout.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"get_installed_apps_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TELDARIO.Proto.ConnectIQInstalledApps.GetInstalledAppsRequest))]
    [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=false, Name=@"get_installed_apps_request")]
    public GetInstalledAppsRequest get_installed_apps_request
    {
      get { return _get_installed_apps_request; }
      set { _get_installed_apps_request = value; }
    }
    /// <summary>
    /// Tag 2 holds the listing result; assigning it does not clear the request at tag 1.
    /// </summary>
    private GetInstalledAppsResponse _get_installed_apps_response = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"get_installed_apps_response", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TELDARIO.Proto.ConnectIQInstalledApps.GetInstalledAppsResponse))]
    [global::System.Runtime.Serialization.DataMember(Order=2, IsRequired=false, Name=@"get_installed_apps_response")]
    public GetInstalledAppsResponse get_installed_apps_response
    {
      get { return _get_installed_apps_response; }
      set { _get_installed_apps_response = value; }
    }
    /// <summary>
    /// Tag 3 holds a delete request, which names the app by store_app_id bytes plus its type.
    /// </summary>
    private DeleteAppRequest _delete_app_request = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"delete_app_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TELDARIO.Proto.ConnectIQInstalledApps.DeleteAppRequest))]
    [global::System.Runtime.Serialization.DataMember(Order=3, IsRequired=false, Name=@"delete_app_request")]
    public DeleteAppRequest delete_app_request
    {
      get { return _delete_app_request; }
      set { _delete_app_request = value; }
    }
    /// <summary>
    /// Tag 4 answers tag 3 with a single DeleteAppResponse.Status.
    /// </summary>
    private DeleteAppResponse _delete_app_response = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"delete_app_response", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TELDARIO.Proto.ConnectIQInstalledApps.DeleteAppResponse))]
    [global::System.Runtime.Serialization.DataMember(Order=4, IsRequired=false, Name=@"delete_app_response")]
    public DeleteAppResponse delete_app_response
    {
      get { return _delete_app_response; }
      set { _delete_app_response = value; }
    }
    /// <summary>
    /// Tag 5 holds a request whose list carries the entries to change; the wire name follows the
    /// member name, not the type name.
    /// </summary>
    private UpdateInstalledAppsRequest _update_installed_app_request = null;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"update_installed_app_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsRequest))]
    [global::System.Runtime.Serialization.DataMember(Order=5, IsRequired=false, Name=@"update_installed_app_request")]
    public UpdateInstalledAppsRequest update_installed_app_request
    {
      get { return _update_installed_app_request; }
      set { _update_installed_app_request = value; }
    }
    /// <summary>
    /// Tag 6 answers tag 5 with a single UpdateInstalledAppsResponse.Status.
    /// </summary>
    private UpdateInstalledAppsResponse _update_installed_app_response = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"update_installed_app_response", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsResponse))]
    [global::System.Runtime.Serialization.DataMember(Order=6, IsRequired=false, Name=@"update_installed_app_response")]
    public UpdateInstalledAppsResponse update_installed_app_response
    {
      get { return _update_installed_app_response; }
      set { _update_installed_app_response = value; }
    }
    /// <summary>
    /// protobuf-net creates this lazily to hold fields whose tags this class does not declare, and
    /// writes them back out when the object is serialized again.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation: protobuf-net passes createIfMissing true when it meets an
    /// unknown tag, and false when it only checks for stored extras.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Each member travels as the number shown. Renumbering a member changes what existing peers
  /// decode, while adding a new number keeps old data readable.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"AppType")]
  [global::System.Runtime.Serialization.DataContract(Name=@"AppType")]
  public enum AppType
  {
    /// <summary>
    /// Zero, so it is the value of every new AppType field and of any required field left
    /// unassigned.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN_APP_TYPE")]
    [global::System.Runtime.Serialization.EnumMember(Value = "UNKNOWN_APP_TYPE")]
    UNKNOWN_APP_TYPE = 0,
    [global::ProtoBuf.ProtoEnum(Name=@"WATCH_APP")]
    [global::System.Runtime.Serialization.EnumMember(Value = "WATCH_APP")]
    WATCH_APP = 1,
    [global::ProtoBuf.ProtoEnum(Name=@"WIDGET")]
    [global::System.Runtime.Serialization.EnumMember(Value = "WIDGET")]
    WIDGET = 2,
    [global::ProtoBuf.ProtoEnum(Name=@"WATCH_FACE")]
    [global::System.Runtime.Serialization.EnumMember(Value = "WATCH_FACE")]
    WATCH_FACE = 3,
    [global::ProtoBuf.ProtoEnum(Name=@"DATA_FIELD")]
    [global::System.Runtime.Serialization.EnumMember(Value = "DATA_FIELD")]
    DATA_FIELD = 4,
    /// <summary>
    /// ALL and NONE sit in the same enum as the concrete app kinds and go on the wire as 5 and 6
    /// like any other member.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"ALL")]
    [global::System.Runtime.Serialization.EnumMember(Value = "ALL")]
    ALL = 5,
    [global::ProtoBuf.ProtoEnum(Name=@"NONE")]
    [global::System.Runtime.Serialization.EnumMember(Value = "NONE")]
    NONE = 6
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInstalledAppsRequest")]
  [global::System.Runtime.Serialization.DataContract(Name=@"GetInstalledAppsRequest")]
    public partial class GetInstalledAppsRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts with app_type at UNKNOWN_APP_TYPE (0).
    /// </summary>
    public GetInstalledAppsRequest() {}
    
    private TELDARIO.Proto.ConnectIQInstalledApps.AppType _app_type = default(TELDARIO.Proto.ConnectIQInstalledApps.AppType);
    /// <summary>
    /// IsRequired makes protobuf-net write the tag even for 0, so the receiver always sees an
    /// explicit type. TwosComplement sends the enum as a plain varint: WATCH_FACE becomes the bytes
    /// 0x08 0x03 (tag 1 with varint wire type, then 3).
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"app_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=true, Name=@"app_type")]
    public TELDARIO.Proto.ConnectIQInstalledApps.AppType app_type
    {
      get { return _app_type; }
      set { _app_type = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInstalledAppsResponse")]
  [global::System.Runtime.Serialization.DataContract(Name=@"GetInstalledAppsResponse")]
    public partial class GetInstalledAppsResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Both counts start at 0, and the installed_app list starts empty, never null.
    /// </summary>
    public GetInstalledAppsResponse() {}
    
    private ulong _available_space = default(ulong);
    /// <summary>
    /// Written even when 0 because it is required. As an unsigned varint, 1,048,576 (2^20, 21
    /// significant bits) takes three 7-bit groups, so three bytes after the tag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"available_space", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=true, Name=@"available_space")]
    public ulong available_space
    {
      get { return _available_space; }
      set { _available_space = value; }
    }
    private uint _available_slots = default(uint);
    /// <summary>
    /// Same required varint encoding as available_space; any count up to 127 fits in one byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"available_slots", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Runtime.Serialization.DataMember(Order=2, IsRequired=true, Name=@"available_slots")]
    public uint available_slots
    {
      get { return _available_slots; }
      set { _available_slots = value; }
    }
    /// <summary>
    /// Readonly and never null. On read, protobuf-net appends each tag 3 entry to this existing
    /// list, so merging into an instance that already holds entries adds to them rather than
    /// replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TELDARIO.Proto.ConnectIQInstalledApps.GetInstalledAppsResponse.InstalledApp> _installed_app = new global::System.Collections.Generic.List<TELDARIO.Proto.ConnectIQInstalledApps.GetInstalledAppsResponse.InstalledApp>();
    /// <summary>
    /// Repeated field: each element is written as its own tag 3 record, and an empty list writes
    /// nothing at all.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, DataFormat = global::ProtoBuf.DataFormat.Default, Name=@"installed_app")]
    [global::System.Runtime.Serialization.DataMember(Order=3, IsRequired=false, Name=@"installed_app")]
    public global::System.Collections.Generic.List<TELDARIO.Proto.ConnectIQInstalledApps.GetInstalledAppsResponse.InstalledApp> installed_app
    {
      // Getter only, so callers add to or clear the returned list instead of replacing it.
      get { return _installed_app; }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InstalledApp")]
    [global::System.Runtime.Serialization.DataContract(Name=@"InstalledApp")]
      public partial class InstalledApp : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// One app in a listing. This is a separate type from
      /// UpdateInstalledAppsRequest.InstalledApp, whose tags differ from tag 2 on.
      /// </summary>
      public InstalledApp() {}
      
      /// <summary>
      /// Null until set. Two C# arrays holding the same bytes are not Equal, so matching this
      /// against another id means comparing contents.
      /// </summary>
      private byte[] _store_app_id = default(byte[]);
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"store_app_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=true, Name=@"store_app_id")]
      public byte[] store_app_id
      {
        get { return _store_app_id; }
        set { _store_app_id = value; }
      }
      private TELDARIO.Proto.ConnectIQInstalledApps.AppType _app_type = default(TELDARIO.Proto.ConnectIQInstalledApps.AppType);
      /// <summary>
      /// Required, so even UNKNOWN_APP_TYPE (0) is written explicitly.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"app_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.Runtime.Serialization.DataMember(Order=2, IsRequired=true, Name=@"app_type")]
      public TELDARIO.Proto.ConnectIQInstalledApps.AppType app_type
      {
        get { return _app_type; }
        set { _app_type = value; }
      }
      /// <summary>
      /// Required string with a null default; unlike filename, it is not initialized to an empty
      /// string.
      /// </summary>
      private string _name = default(string);
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.Runtime.Serialization.DataMember(Order=3, IsRequired=true, Name=@"name")]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      private bool _disabled = default(bool);
      /// <summary>
      /// Required bool, written even when false.
      /// </summary>
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"disabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.Runtime.Serialization.DataMember(Order=4, IsRequired=true, Name=@"disabled")]
      public bool disabled
      {
        get { return _disabled; }
        set { _disabled = value; }
      }
      private uint _version = default(uint);
      /// <summary>
      /// Optional with DefaultValue 0: protobuf-net leaves the field out when version is 0, so a
      /// reader cannot tell 0 from absent.
      /// </summary>
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      [global::System.Runtime.Serialization.DataMember(Order=5, IsRequired=false, Name=@"version")]
      public uint version
      {
        get { return _version; }
        set { _version = value; }
      }
      /// <summary>
      /// Initialized to "" to match its DefaultValue. An entry read without tag 6 gives "" rather
      /// than null, and an empty filename is not written.
      /// </summary>
      private string _filename = "";
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"filename", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      [global::System.Runtime.Serialization.DataMember(Order=6, IsRequired=false, Name=@"filename")]
      public string filename
      {
        get { return _filename; }
        set { _filename = value; }
      }
      private ulong _filesize = default(ulong);
      /// <summary>
      /// Optional size, handled like version: 0 is not written and is what a reader gets when the
      /// tag is absent.
      /// </summary>
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"filesize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(ulong))]
      [global::System.Runtime.Serialization.DataMember(Order=7, IsRequired=false, Name=@"filesize")]
      public ulong filesize
      {
        get { return _filesize; }
        set { _filesize = value; }
      }
      private uint _native_app_id = default(uint);
      /// <summary>
      /// Optional varint, not written when 0 and read back as 0 when absent.
      /// </summary>
      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"native_app_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      [global::System.Runtime.Serialization.DataMember(Order=8, IsRequired=false, Name=@"native_app_id")]
      public uint native_app_id
      {
        get { return _native_app_id; }
        set { _native_app_id = value; }
      }
      /// <summary>
      /// Keeps unknown tags for this one entry, separately from the enclosing response's extension
      /// store.
      /// </summary>
      private ProtoBuf.IExtension extensionObject;
      ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Holds unknown tags at the response level only; tags inside list entries stay in each entry's
    /// own store.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DeleteAppRequest")]
  [global::System.Runtime.Serialization.DataContract(Name=@"DeleteAppRequest")]
    public partial class DeleteAppRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// store_app_id starts null and app_type starts at 0.
    /// </summary>
    public DeleteAppRequest() {}
    
    private byte[] _store_app_id = default(byte[]);
    /// <summary>
    /// Required bytes with the same name and tag 1 as in GetInstalledAppsResponse.InstalledApp, so
    /// an id taken from a listing can be copied in directly.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"store_app_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=true, Name=@"store_app_id")]
    public byte[] store_app_id
    {
      get { return _store_app_id; }
      set { _store_app_id = value; }
    }
    private TELDARIO.Proto.ConnectIQInstalledApps.AppType _app_type = default(TELDARIO.Proto.ConnectIQInstalledApps.AppType);
    /// <summary>
    /// Required, so the type is written even when it is UNKNOWN_APP_TYPE.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"app_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Runtime.Serialization.DataMember(Order=2, IsRequired=true, Name=@"app_type")]
    public TELDARIO.Proto.ConnectIQInstalledApps.AppType app_type
    {
      get { return _app_type; }
      set { _app_type = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DeleteAppResponse")]
  [global::System.Runtime.Serialization.DataContract(Name=@"DeleteAppResponse")]
    public partial class DeleteAppResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// status starts at UNKNOWN_STATUS (0).
    /// </summary>
    public DeleteAppResponse() {}
    
    private TELDARIO.Proto.ConnectIQInstalledApps.DeleteAppResponse.Status _status = default(TELDARIO.Proto.ConnectIQInstalledApps.DeleteAppResponse.Status);
    /// <summary>
    /// Required, so even UNKNOWN_STATUS is sent, as the bytes 0x08 0x00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=true, Name=@"status")]
    public TELDARIO.Proto.ConnectIQInstalledApps.DeleteAppResponse.Status status
    {
      get { return _status; }
      set { _status = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
      /// <summary>
      /// Nested in DeleteAppResponse, so it is a separate type from
      /// UpdateInstalledAppsResponse.Status even though values 0 and 1 have the same names; only
      /// value 2 is named differently.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"Status")]
      [global::System.Runtime.Serialization.DataContract(Name=@"Status")]
      public enum Status
      {
            
        /// <summary>
        /// Zero default: a response whose status was never assigned reports this value.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN_STATUS")]
        [global::System.Runtime.Serialization.EnumMember(Value = "UNKNOWN_STATUS")]
        UNKNOWN_STATUS = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"OK")]
        [global::System.Runtime.Serialization.EnumMember(Value = "OK")]
        OK = 1,
            
        /// <summary>
        /// Sent as wire value 2.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"FAILED_TO_DELETE")]
        [global::System.Runtime.Serialization.EnumMember(Value = "FAILED_TO_DELETE")]
        FAILED_TO_DELETE = 2
      }
  
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateInstalledAppsRequest")]
  [global::System.Runtime.Serialization.DataContract(Name=@"UpdateInstalledAppsRequest")]
    public partial class UpdateInstalledAppsRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts with an empty installed_app list.
    /// </summary>
    public UpdateInstalledAppsRequest() {}
    
    /// <summary>
    /// Readonly list that callers fill before sending; on read, protobuf-net appends each tag 1
    /// entry to it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsRequest.InstalledApp> _installed_app = new global::System.Collections.Generic.List<TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsRequest.InstalledApp>();
    /// <summary>
    /// Repeated at tag 1 here, while the listing response keeps its list at tag 3.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, DataFormat = global::ProtoBuf.DataFormat.Default, Name=@"installed_app")]
    [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=false, Name=@"installed_app")]
    public global::System.Collections.Generic.List<TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsRequest.InstalledApp> installed_app
    {
      get { return _installed_app; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InstalledApp")]
    [global::System.Runtime.Serialization.DataContract(Name=@"InstalledApp")]
      public partial class InstalledApp : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Update entry with tags 1 to 3. From tag 2 on they do not line up with the listing entry's
      /// tags, so copying data between the two types has to go field by field.
      /// </summary>
      public InstalledApp() {}
      
      private byte[] _app_id = default(byte[]);
      /// <summary>
      /// Required bytes named app_id, at the same tag 1 that the listing entry uses for
      /// store_app_id.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"app_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=true, Name=@"app_id")]
      public byte[] app_id
      {
        get { return _app_id; }
        set { _app_id = value; }
      }
      private TELDARIO.Proto.ConnectIQInstalledApps.AppType _app_type = default(TELDARIO.Proto.ConnectIQInstalledApps.AppType);
      /// <summary>
      /// Required, so it is written even when 0.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"app_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.Runtime.Serialization.DataMember(Order=2, IsRequired=true, Name=@"app_type")]
      public TELDARIO.Proto.ConnectIQInstalledApps.AppType app_type
      {
        get { return _app_type; }
        set { _app_type = value; }
      }
      private bool _disabled = default(bool);
      /// <summary>
      /// disabled is tag 3 here, while the listing entry puts name at tag 3 and disabled at tag 4.
      /// </summary>
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"disabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.Runtime.Serialization.DataMember(Order=3, IsRequired=true, Name=@"disabled")]
      public bool disabled
      {
        get { return _disabled; }
        set { _disabled = value; }
      }
      private ProtoBuf.IExtension extensionObject;
      ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateInstalledAppsResponse")]
  [global::System.Runtime.Serialization.DataContract(Name=@"UpdateInstalledAppsResponse")]
    public partial class UpdateInstalledAppsResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// status starts at UNKNOWN_STATUS (0).
    /// </summary>
    public UpdateInstalledAppsResponse() {}
    
    private TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsResponse.Status _status = default(TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsResponse.Status);
    /// <summary>
    /// Required, so it is written as a varint even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Runtime.Serialization.DataMember(Order=1, IsRequired=true, Name=@"status")]
    public TELDARIO.Proto.ConnectIQInstalledApps.UpdateInstalledAppsResponse.Status status
    {
      get { return _status; }
      set { _status = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
      /// <summary>
      /// Separate from DeleteAppResponse.Status; here value 2 is FAILED_TO_UPDATE.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"Status")]
      [global::System.Runtime.Serialization.DataContract(Name=@"Status")]
      public enum Status
      {
            
        [global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN_STATUS")]
        [global::System.Runtime.Serialization.EnumMember(Value = "UNKNOWN_STATUS")]
        UNKNOWN_STATUS = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"OK")]
        [global::System.Runtime.Serialization.EnumMember(Value = "OK")]
        OK = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"FAILED_TO_UPDATE")]
        [global::System.Runtime.Serialization.EnumMember(Value = "FAILED_TO_UPDATE")]
        FAILED_TO_UPDATE = 2
      }
  
  }
  
}

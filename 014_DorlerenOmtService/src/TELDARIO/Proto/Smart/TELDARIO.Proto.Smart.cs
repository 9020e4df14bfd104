 /*
  * Top-level Smart message that carries the Connect IQ installed-apps service at tag 3. A null
  * member is not written, and any other tags read are kept in extensionObject so they pass through
  * when the message is serialized again.
  */
 namespace TELDARIO.Proto.Smart
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Smart")]
  [global::System.Runtime.Serialization.DataContract(Name=@"Smart")]
    public partial class Smart : global::ProtoBuf.IExtensible
  {
    public Smart() {}
    
    /// <summary>
    /// Null until assigned, and stays null after a read when tag 3 is absent.
    /// </summary>
    private TELDARIO.Proto.ConnectIQInstalledApps.ConnectIQInstalledAppsService _connect_iq_installed_apps_service = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"connect_iq_installed_apps_service", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(TELDARIO.Proto.ConnectIQInstalledApps.ConnectIQInstalledAppsService))]
    [global::System.Runtime.Serialization.DataMember(Order=3, IsRequired=false, Name=@"connect_iq_installed_apps_service")]
    public TELDARIO.Proto.ConnectIQInstalledApps.ConnectIQInstalledAppsService connect_iq_installed_apps_service
    {
      get { return _connect_iq_installed_apps_service; }
      set { _connect_iq_installed_apps_service = value; }
    }
    /// <summary>
    /// Holds every tag other than 3, since 3 is the only member this class declares.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

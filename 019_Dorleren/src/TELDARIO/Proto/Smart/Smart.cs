/*
 * Defines the top-level Smart message for both protobuf-net and DataContract serialization; its
 * field 3 holds the installed-apps envelope. It implements IExtensible, so fields it does not
 * declare are kept in an extension object rather than dropped.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace TELDARIO.Proto.Smart
{

    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"Smart")]
    [global::System.Runtime.Serialization.DataContract(Name = @"Smart")]
    public class Smart : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This is null by default, which matches DefaultValue(null), so it is written only when
        /// assigned; both attribute sets place it at number and order 3.
        /// </summary>
        private TELDARIO.Proto.ConnectIQInstalledApps.ConnectIQInstalledAppsService _connect_iq_installed_apps_service;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"connect_iq_installed_apps_service", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        [global::System.Runtime.Serialization.DataMember(Name = @"connect_iq_installed_apps_service", Order = 3, IsRequired = false)]
        public TELDARIO.Proto.ConnectIQInstalledApps.ConnectIQInstalledAppsService connect_iq_installed_apps_service
        {
            get { return _connect_iq_installed_apps_service; }
            set { _connect_iq_installed_apps_service = value; }
        }

        /// <summary>
        /// GetExtensionObject creates this object lazily, only when createIfMissing is true, so it
        /// stays null for messages without undeclared fields.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006

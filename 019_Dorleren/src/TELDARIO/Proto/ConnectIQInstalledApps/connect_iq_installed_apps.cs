/*
 * Defines protobuf-net message contracts for listing, deleting, updating and enabling installed
 * apps, gathered under one envelope class with eight optional slots. Each request type sits next
 * to its response type in the envelope, using field numbers 1–2, 3–4, 5–6 and 7–8. Required fields
 * are plain auto-properties and are always written. Optional scalars keep a nullable backing
 * field, so protobuf-net writes them only after they are set, while the getter returns a default
 * when they are not. Response statuses are nested enums in which zero means unknown.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace TELDARIO.Proto.ConnectIQInstalledApps
{

    /// <summary>
    /// Every member is optional and null until assigned, so one envelope can carry any subset of
    /// the eight messages; nothing here requires exactly one to be set.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ConnectIQInstalledAppsService
    {
        [global::ProtoBuf.ProtoMember(1, Name = @"get_installed_apps_request")]
        public GetInstalledAppsRequest GetInstalledAppsRequest { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"get_installed_apps_response")]
        public GetInstalledAppsResponse GetInstalledAppsResponse { get; set; }

        [global::ProtoBuf.ProtoMember(3, Name = @"delete_app_request")]
        public DeleteAppRequest DeleteAppRequest { get; set; }

        [global::ProtoBuf.ProtoMember(4, Name = @"delete_app_response")]
        public DeleteAppResponse DeleteAppResponse { get; set; }

        [global::ProtoBuf.ProtoMember(5, Name = @"update_installed_app_request")]
        public UpdateInstalledAppsRequest UpdateInstalledAppRequest { get; set; }

        [global::ProtoBuf.ProtoMember(6, Name = @"update_installed_app_response")]
        public UpdateInstalledAppsResponse UpdateInstalledAppResponse { get; set; }

        [global::ProtoBuf.ProtoMember(7, Name = @"enable_native_app_request")]
        public EnableNativeAppRequest EnableNativeAppRequest { get; set; }

        [global::ProtoBuf.ProtoMember(8, Name = @"enable_native_app_response")]
        public EnableNativeAppResponse EnableNativeAppResponse { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    public class GetInstalledAppsRequest
    {
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it holds the enum's zero value,
        /// so the app type is always on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"app_type")]
        public AppType AppType { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    public class GetInstalledAppsResponse
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"available_space")]
        public ulong AvailableSpace { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"available_slots")]
        public uint AvailableSlots { get; set; }

        /// <summary>
        /// This list is get-only and created empty, so it is never null; on read, protobuf-net
        /// appends each repeated field-3 entry to it, and an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"installed_app")]
        public global::System.Collections.Generic.List<InstalledApp> InstalledApps { get; } = new global::System.Collections.Generic.List<InstalledApp>();

        [global::ProtoBuf.ProtoContract()]
        public class InstalledApp
        {
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"store_app_id")]
            public byte[] StoreAppId { get; set; }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"app_type")]
            public AppType AppType { get; set; }

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"name")]
            public string Name { get; set; }

            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"disabled")]
            public bool Disabled { get; set; }

            /// <summary>
            /// The nullable backing field separates "not sent" from 0. The getter reads 0 in both
            /// cases, but ShouldSerializeVersion, which protobuf-net checks before writing field 5,
            /// is true only after a set. For example, Version = 0 writes field 5 with value 0, and
            /// ResetVersion removes it again.
            /// </summary>
            private uint? __pbn__Version;
            [global::ProtoBuf.ProtoMember(5,  Name = @"version")]
            public uint Version
            {
                get { return __pbn__Version ?? default; }
                set { __pbn__Version = value; }
            }
            public bool ShouldSerializeVersion() => __pbn__Version != null;
            public void ResetVersion() => __pbn__Version = null;

            /// <summary>
            /// The getter maps unset to "", matching DefaultValue, so readers never get null.
            /// Assigning "" still marks field 6 present, while assigning null behaves like
            /// ResetFilename.
            /// </summary>
            private string __pbn__Filename;
            [global::ProtoBuf.ProtoMember(6,  Name = @"filename")]
            [global::System.ComponentModel.DefaultValue("")]
            public string Filename
            {
                get { return __pbn__Filename ?? ""; }
                set { __pbn__Filename = value; }
            }
            public bool ShouldSerializeFilename() => __pbn__Filename != null;
            public void ResetFilename() => __pbn__Filename = null;

            /// <summary>
            /// This uses the same present-or-absent pattern as Version, for field 7; an unset size
            /// reads as 0 and is not written.
            /// </summary>
            private ulong? __pbn__Filesize;
            [global::ProtoBuf.ProtoMember(7,  Name = @"filesize")]
            public ulong Filesize
            {
                get { return __pbn__Filesize ?? default; }
                set { __pbn__Filesize = value; }
            }
            public bool ShouldSerializeFilesize() => __pbn__Filesize != null;
            public void ResetFilesize() => __pbn__Filesize = null;

            /// <summary>
            /// This uses the same pattern for field 8: an app without this id reads 0 here, and
            /// only ShouldSerializeNativeAppId shows whether 0 was actually sent.
            /// </summary>
            private uint? __pbn__NativeAppId;
            [global::ProtoBuf.ProtoMember(8,  Name = @"native_app_id")]
            public uint NativeAppId
            {
                get { return __pbn__NativeAppId ?? default; }
                set { __pbn__NativeAppId = value; }
            }
            public bool ShouldSerializeNativeAppId() => __pbn__NativeAppId != null;
            public void ResetNativeAppId() => __pbn__NativeAppId = null;

            /// <summary>
            /// An unset Favorite reads as false, the same as an explicit false, and only the
            /// explicit value is written as field 9.
            /// </summary>
            private bool? __pbn__Favorite;
            [global::ProtoBuf.ProtoMember(9,  Name = @"favorite")]
            public bool Favorite
            {
                get { return __pbn__Favorite ?? default; }
                set { __pbn__Favorite = value; }
            }
            public bool ShouldSerializeFavorite() => __pbn__Favorite != null;
            public void ResetFavorite() => __pbn__Favorite = null;

        }

    }

    /// <summary>
    /// Both fields are required, so a delete always carries the store id together with the app
    /// type.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class DeleteAppRequest
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"store_app_id")]
        public byte[] StoreAppId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"app_type")]
        public AppType AppType { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    public class DeleteAppResponse
    {
        /// <summary>
        /// This member is required, so a status of UnknownStatus (0) is still serialized rather
        /// than omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public Status status { get; set; }

        [global::ProtoBuf.ProtoContract()]
        public enum Status
        {
            /// <summary>
            /// Zero is the enum's default, so a response whose status was never assigned reports
            /// UnknownStatus.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"UNKNOWN_STATUS")]
            UnknownStatus = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"OK")]
            Ok = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"FAILED_TO_DELETE")]
            FailedToDelete = 2,
        }

    }

    [global::ProtoBuf.ProtoContract()]
    public class UpdateInstalledAppsRequest
    {
        [global::ProtoBuf.ProtoMember(1, Name = @"installed_app")]
        public global::System.Collections.Generic.List<InstalledApp> InstalledApps { get; } = new global::System.Collections.Generic.List<InstalledApp>();

        /// <summary>
        /// This is a separate type from GetInstalledAppsResponse.InstalledApp: field 1 is app_id
        /// rather than store_app_id, and it has only four fields.
        /// </summary>
        [global::ProtoBuf.ProtoContract()]
        public class InstalledApp
        {
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"app_id")]
            public byte[] AppId { get; set; }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"app_type")]
            public AppType AppType { get; set; }

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"disabled")]
            public bool Disabled { get; set; }

            /// <summary>
            /// Unlike Disabled, which is always written, Favorite is omitted from field 4 until it
            /// is set, and ResetFavorite makes it absent again.
            /// </summary>
            private bool? __pbn__Favorite;
            [global::ProtoBuf.ProtoMember(4, Name = @"favorite")]
            public bool Favorite
            {
                get { return __pbn__Favorite ?? default; }
                set { __pbn__Favorite = value; }
            }
            public bool ShouldSerializeFavorite() => __pbn__Favorite != null;
            public void ResetFavorite() => __pbn__Favorite = null;

        }

    }

    [global::ProtoBuf.ProtoContract()]
    public class EnableNativeAppRequest
    {
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"native_app_id")]
        public uint NativeAppId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"app_type")]
        public AppType AppType { get; set; }

        /// <summary>
        /// Because this is a reference type, no fallback is needed: the getter returns null when
        /// unset, and ShouldSerializeAppId then keeps field 3 off the wire.
        /// </summary>
        private byte[] __pbn__AppId;
        [global::ProtoBuf.ProtoMember(3, Name = @"app_id")]
        public byte[] AppId
        {
            get { return __pbn__AppId; }
            set { __pbn__AppId = value; }
        }
        public bool ShouldSerializeAppId() => __pbn__AppId != null;
        public void ResetAppId() => __pbn__AppId = null;

    }

    [global::ProtoBuf.ProtoContract()]
    public class EnableNativeAppResponse
    {
        /// <summary>
        /// This is required and always written, even when it holds UnknownStatus.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public Status status { get; set; }

        [global::ProtoBuf.ProtoContract()]
        public enum Status
        {
            /// <summary>
            /// InvalidNativeApp (2) is the only failure code here; zero again stands for a status
            /// that was never set.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"UNKNOWN_STATUS")]
            UnknownStatus = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"OK")]
            Ok = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"INVALID_NATIVE_APP")]
            InvalidNativeApp = 2,
        }

    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006

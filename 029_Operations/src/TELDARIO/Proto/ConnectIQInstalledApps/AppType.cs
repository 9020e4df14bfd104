/*
 * Declares the protobuf-net contract for ConnectIQ app types; its members and numbers match, in
 * order, the implicit values 0 to 8 of Operations.ConnectIq.AppType.
 */
#pragma warning disable CS1591
  using global::System;
  using global::ProtoBuf;
  
  namespace TELDARIO.Proto.ConnectIQInstalledApps
  {
    /// <summary>
    /// Members go on the wire as these integers, so renumbering one breaks existing messages.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum AppType
    {
      /// <summary>
      /// An enum field that is absent from a message reads back as zero, which lands here.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"UNKNOWN_APP_TYPE")]
      UnknownAppType = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WATCH_APP")]
      WatchApp = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WIDGET")]
      Widget = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"WATCH_FACE")]
      WatchFace = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"DATA_FIELD")]
      DataField = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ALL")]
      All = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NONE")]
      None = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"AUDIO_CONTENT_PROVIDER")]
      AudioContentProvider = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ACTIVITY")]
      Activity = 8
    }
  
}

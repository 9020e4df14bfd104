/*
 * Declares the protobuf-net contracts for client analytics. ExpressAnalyticEventRequest carries
 * the client info together with lists of launch events and update-stage-ended events, and each
 * stage event nests unit info, a Duration, an ErrorInfo and one info object per kind of update.
 * ExpressSyncEventRequest reuses the unit, result and error types from the Analytics
 * sub-namespace, and ApplicationUpdateResponse points at MapUpdate.UrlDto. The ProtoMember numbers
 * are the field tags written on the wire, so changing or reusing one breaks reading data written
 * by the other side, while renaming a property does not.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application
{
    [ProtoContract]
    public class EventClientInfo
    {
        [ProtoMember(1)] public string ApplicationName { get; set; }
        [ProtoMember(2)] public string ApplicationVersion { get; set; }
        [ProtoMember(3)] public string Component { get; set; }
        [ProtoMember(4)] public string ComputerGuid { get; set; }
        [ProtoMember(5)] public string LocaleCode { get; set; }
        [ProtoMember(6)] public string OperatingSystemType { get; set; }
        [ProtoMember(7)] public string OperatingSystemVersion { get; set; }
    }

    /// <summary>
    /// Declares no members, so a property of this type holds only the default zero unless an
    /// integer is cast to it.
    /// </summary>
    [ProtoContract]
    public enum SyncOperationType
    {
    }

    [ProtoContract]
    public enum NotificationLevel
    {
        /// <summary>
        /// Unknown is zero, which is what a new object holds and what an absent field reads back
        /// as.
        /// </summary>
        Unknown = 0,
        Info = 1,
        Important = 2,
        Critical = 3
    }

    [ProtoContract]
    public enum NotificationMessageType
    {
        Unknown = 0,
        Application = 1,
        MapRelease = 2,
        Server = 3,
        Unit = 4
    }

    [ProtoContract]
    public class NotificationMessage
    {
        [ProtoMember(1)] public NotificationMessageType Type { get; set; }
        [ProtoMember(2)] public NotificationLevel Level { get; set; }
        [ProtoMember(3)] public string Title { get; set; }
        [ProtoMember(4)] public string Message { get; set; }
        [ProtoMember(5)] public string LinkText { get; set; }
        [ProtoMember(6)] public string LinkUrl { get; set; }
        /// <summary>
        /// Nullable, so "no unit" stays distinct from a unit id of 0.
        /// </summary>
        [ProtoMember(7)] public long? UnitId { get; set; }
    }

    [ProtoContract]
    public class ApplicationUpdateResponse
    {
        [ProtoMember(1)] public string VersionNumber { get; set; }
        [ProtoMember(2)] public bool IsRequiredUpdate { get; set; }
        [ProtoMember(3)] public bool CanInstallSilently { get; set; }
        /// <summary>
        /// The type is named from the Application namespace, so MapUpdate resolves to the sibling
        /// Dto.MapUpdate namespace.
        /// </summary>
        [ProtoMember(4)] public MapUpdate.UrlDto FileUrl { get; set; }
    }

    [ProtoContract]
    public class ExpressSyncEventRequest
    {
        [ProtoMember(1)] public EventClientInfo ClientInfo { get; set; }
        /// <summary>
        /// Analytics here resolves to the Application.Analytics sub-namespace declared below, not
        /// to the AnalyticsApi class of the same name.
        /// </summary>
        [ProtoMember(2)] public Analytics.AnalyticUnitInfo UnitInfo { get; set; }
        [ProtoMember(3)] public SyncOperationType OperationType { get; set; }
        [ProtoMember(4)] public Analytics.ExpressActionResult Result { get; set; }
        [ProtoMember(5)] public Analytics.ErrorInfo Error { get; set; }
    }
}

namespace Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.Analytics
{
    [ProtoContract]
    public enum ExpressActionResult
    {
        /// <summary>
        /// Failure and Failed are separate values, 2 and 4, so a comparison with one does not match
        /// the other.
        /// </summary>
        None = 0,
        Success = 1,
        Failure = 2,
        Cancelled = 3,
        Failed = 4
    }

    [ProtoContract]
    public enum ExpressLaunchMethod
    {
        /// <summary>
        /// Viaout is zero, so an event whose launch method was never set reads as Viaout.
        /// </summary>
        Viaout = 0,
        SystemService = 1
    }

    [ProtoContract]
    public enum ExpressUpdateStage
    {
        /// <summary>
        /// Download is zero, so an unset stage reads as Download.
        /// </summary>
        Download = 0,
        Install = 1
    }

    [ProtoContract]
    public enum ExpressUpdateType
    {
        /// <summary>
        /// The only member, and also the default for an unset field.
        /// </summary>
        MapUpdate = 0
    }

    [ProtoContract]
    public class AnalyticUnitInfo
    {
        [ProtoMember(1)] public long UnitId { get; set; }
        [ProtoMember(2)] public string Model { get; set; }
        [ProtoMember(3)] public string PartNumber { get; set; }
        [ProtoMember(4)] public string SoftwarePartNumber { get; set; }
        [ProtoMember(5)] public string SoftwareVersion { get; set; }
        [ProtoMember(6)] public int DeviceType { get; set; }
    }

    [ProtoContract]
    public class Duration
    {
        /// <summary>
        /// Two points in time; the span of a stage is TimeEnded minus TimeStarted.
        /// </summary>
        [ProtoMember(1)] public DateTime TimeStarted { get; set; }
        [ProtoMember(2)] public DateTime TimeEnded { get; set; }
    }

    [ProtoContract]
    public class ErrorInfo
    {
        [ProtoMember(1)] public string Type { get; set; }
        [ProtoMember(2)] public string Message { get; set; }
        [ProtoMember(3)] public string StackTrace { get; set; }
        [ProtoMember(4)] public string ErrorTag { get; set; }
        /// <summary>
        /// Refers to its own type, so a chain of inner errors nests one message inside the next, as
        /// deep as the chain goes.
        /// </summary>
        [ProtoMember(5)] public ErrorInfo InnerError { get; set; }
    }

    [ProtoContract]
    public class ExpressLaunchEvent
    {
        [ProtoMember(1)] public string ComponentName { get; set; }
        [ProtoMember(2)] public string ComponentVersion { get; set; }
        [ProtoMember(3)] public ExpressLaunchMethod LaunchMethod { get; set; }
        [ProtoMember(4)] public DateTime Timestamp { get; set; }
    }

    [ProtoContract]
    public class ExpressDownloadInfo
    {
        [ProtoMember(1)] public long ExpectedKb { get; set; }
        [ProtoMember(2)] public long TransferredKb { get; set; }
        [ProtoMember(3)] public ExpressActionResult Result { get; set; }
        [ProtoMember(4)] public Duration Duration { get; set; }
    }

    [ProtoContract]
    public class ExpressInstallInfo
    {
        [ProtoMember(1)] public long AverageSpeedKbps { get; set; }
        [ProtoMember(2)] public long TransferredKb { get; set; }
        /// <summary>
        /// A repeated field without an initializer: an empty list writes nothing, so after a round
        /// trip it reads back as null.
        /// </summary>
        [ProtoMember(3)] public List<string> InstalledPartNumbers { get; set; }
        [ProtoMember(4)] public bool IsSdInstall { get; set; }
        [ProtoMember(5)] public ExpressActionResult Result { get; set; }
        [ProtoMember(6)] public ErrorInfo Error { get; set; }
        [ProtoMember(7)] public Duration Duration { get; set; }
    }

    [ProtoContract]
    public class ExpressMapUpdateInfo
    {
        [ProtoMember(1)] public string GroupCode { get; set; }
        [ProtoMember(2)] public int MajorVersion { get; set; }
        [ProtoMember(3)] public int MinorVersion { get; set; }
        [ProtoMember(4)] public string PartNumber { get; set; }
        [ProtoMember(5)] public string RecommendedContentDisplayName { get; set; }
        [ProtoMember(6)] public string RecommendedContentPartNumber { get; set; }
        [ProtoMember(7)] public string SelectedContentDisplayName { get; set; }
        [ProtoMember(8)] public string SelectedContentPartNumber { get; set; }
    }

    /// <summary>
    /// Has no fields, so it is written as an empty message and only its presence or absence is
    /// carried.
    /// </summary>
    [ProtoContract]
    public class ExpressGarageUpdateInfo
    {
    }

    [ProtoContract]
    public class ExpressSoftwareUpdateInfo
    {
        [ProtoMember(1)] public string PartNumber { get; set; }
        [ProtoMember(2)] public string DisplayName { get; set; }
        [ProtoMember(3)] public string OldVersion { get; set; }
        [ProtoMember(4)] public string NewVersion { get; set; }
    }

    /// <summary>
    /// Tags 10 to 14 each hold the details for one kind of update.
    /// </summary>
    [ProtoContract]
    public class ExpressUpdateStageEndedEvent
    {
        [ProtoMember(1)] public string ComponentName { get; set; }
        [ProtoMember(2)] public string ComponentVersion { get; set; }
        [ProtoMember(3)] public AnalyticUnitInfo UnitInfo { get; set; }
        [ProtoMember(4)] public ExpressUpdateType UpdateType { get; set; }
        [ProtoMember(5)] public ExpressUpdateStage Stage { get; set; }
        [ProtoMember(6)] public string UpdateKey { get; set; }
        [ProtoMember(7)] public Duration Duration { get; set; }
        [ProtoMember(8)] public ExpressActionResult Result { get; set; }
        [ProtoMember(9)] public ErrorInfo Error { get; set; }
        [ProtoMember(10)] public ExpressDownloadInfo DownloadInfo { get; set; }
        [ProtoMember(11)] public ExpressInstallInfo InstallInfo { get; set; }
        [ProtoMember(12)] public ExpressMapUpdateInfo MapUpdateInfo { get; set; }
        [ProtoMember(13)] public ExpressSoftwareUpdateInfo SoftwareUpdateInfo { get; set; }
        [ProtoMember(14)] public ExpressGarageUpdateInfo GarageUpdateInfo { get; set; }
    }

    [ProtoContract]
    public class ExpressAnalyticEventRequest
    {
        [ProtoMember(1)] public EventClientInfo ClientInfo { get; set; }
        [ProtoMember(2)] public List<ExpressLaunchEvent> LaunchEvents { get; set; }
        /// <summary>
        /// Both lists are repeated fields, so an empty list and null look the same once read back.
        /// </summary>
        [ProtoMember(3)] public List<ExpressUpdateStageEndedEvent> UpdateStageEndedEvents { get; set; }
    }
}

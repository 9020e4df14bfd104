/*
 * Plain data shapes for calls about user profiles, device registration, device weights, device
 * backups, customers and app store items. Each class holds only auto-properties, or nothing, and
 * the one record holds only its positional members, so nothing here checks or converts what is
 * stored. Values pass between the code that fills an instance and the code that reads it only
 * through these properties, with no shared state and no required order of calls. An enum field
 * left unset reads as its first member and a reference field as null, so readers must tell unset
 * values from set ones.
 */
using System;
using System.Collections.Generic;

namespace Networking.Connect.Dto.UserProfileService
{
    /// <summary>
    /// The first member, FBD, has the value 0, so a role element left at its default reads as FBD
    /// rather than as no role.
    /// </summary>
    public enum ConnectProfileUserRole
    {
        FBD,
        CHINA_REGIONAL_USER
    }

    public class ConnectAccount
    {
        public long UserId { get; set; }
        public string DorlerenGuid { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
    }

    public class ConnectSocialProfile
    {
        public string ProfileImageUrlLarge { get; set; }
        /// <summary>
        /// Stays null until filled, so a reader looping over the roles must treat null like an
        /// empty list.
        /// </summary>
        public List<ConnectProfileUserRole> UserRoles { get; set; }
    }

    public class ConnectUserSettings
    {
        /// <summary>
        /// Nullable, so a height that was never set stays null instead of becoming 0.
        /// </summary>
        public double? Height { get; set; }
    }

    public class ConnectUserData
    {
        public ConnectUserSettings UserSettings { get; set; }
    }

    public class UserLocation
    {
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance carries no data and serializes to JSON as an empty object.
    /// </summary>
    public class WifiManagement
    {
    }
}

namespace Networking.Connect.Dto.DeviceService
{
    /// <summary>
    /// Only Default is defined, with the value 0, so every RegistrationOverride left unset equals
    /// Default.
    /// </summary>
    public enum RegistrationOverride
    {
        Default
    }

    /// <summary>
    /// Holds the issued credentials and an Error side by side, and the type does not tie one to the
    /// other, so a caller checks Error before using the token fields.
    /// </summary>
    public class RegisterDeviceResponse
    {
        public string Consumer { get; set; }
        public string Secret { get; set; }
        public string OAuthToken { get; set; }
        public string OAuthTokenSecret { get; set; }
        public string DeviceStatus { get; set; }
        public string DisplayName { get; set; }
        public string ShortName { get; set; }
        public bool IsHybrid { get; set; }
        public RegisterDeviceError Error { get; set; }
    }

    /// <summary>Why a registration was refused, and what the user may choose instead.</summary>
    public class RegisterDeviceError
    {
        public string Type { get; set; }
        /// <summary>
        /// Each element is one option offered after the refusal; an element left at its default
        /// reads as None, because None is 0.
        /// </summary>
        public RegistrationOverrideOptions[] Overrides { get; set; }
        /// <summary>
        /// The unit id and display name of the tracker the refusal refers to; as a reference it
        /// stays null unless filled.
        /// </summary>
        public RegisteredTracker CurrentTracker { get; set; }
    }

    public class RegisteredTracker
    {
        public long UnitId { get; set; }
        public string DisplayName { get; set; }
    }

    public enum RegistrationOverrideOptions
    {
        None,
        Cancel,
        AddAsActive,
        AddAsInactive
    }

    /// <summary>
    /// DeviceId is nullable, so a weight can exist without a device id, while Weight and
    /// PrimaryTrainingCapable default to 0 and false.
    /// </summary>
    public class DeviceWeight
    {
        public long? DeviceId { get; set; }
        public int Weight { get; set; }
        public bool PrimaryTrainingCapable { get; set; }
    }

    public class DeviceWeightList
    {
        public List<DeviceWeight> DeviceWeights { get; set; }
    }

    public class PrimaryTrainingDevice
    {
        public long? DeviceId { get; set; }
    }

    public class RegisteredDevice
    {
        public long? UnitId { get; set; }
        public string ProductDisplayName { get; set; }
        public bool PrimaryActivityTrackerIndicator { get; set; }
    }

    /// <summary>
    /// Each weight list sits one level down, in DeviceWeightList.DeviceWeights, so reaching a
    /// weight needs both the wrapper and its list to be non-null.
    /// </summary>
    public class PrimaryTrainingDeviceResponse
    {
        public PrimaryTrainingDevice PrimaryTrainingDevice { get; set; }
        public DeviceWeightList PrimaryTrainingDevices { get; set; }
        public DeviceWeightList WearableDevices { get; set; }
        public List<RegisteredDevice> RegisteredDevices { get; set; }
    }
}

namespace Networking.Connect.Dto.DeviceBackupService
{
    public class DeviceBackup
    {
        public string DeviceBackupId { get; set; }
        /// <summary>
        /// Not nullable, so a Date that was never set reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime Date { get; set; }
    }
}

namespace Networking.ITServices.Dto
{
    /// <summary>
    /// EXPIRED is the only member and has the value 0, so a PartnerStatus left at its default reads
    /// as EXPIRED.
    /// </summary>
    public enum PartnerStatus
    {
        EXPIRED
    }

    public class CustomerEmail
    {
        public string EmailAddress { get; set; }
    }

    public class Customer
    {
        public string UserName { get; set; }
        /// <summary>
        /// The address sits inside a CustomerEmail, so reading it passes through two references,
        /// either of which may be null.
        /// </summary>
        public CustomerEmail PrimaryEmailAddress { get; set; }
    }
}

namespace Networking.ITServices.Dto.ConnectIq
{
    /// <summary>
    /// Members that differ only in case or wording are distinct values, for example WatchApp is 1,
    /// watchApp is 2 and WatchApplication is 3, so a check for one kind of app must list every
    /// spelling it should accept.
    /// </summary>
    public enum AppType
    {
        Unknown,
        WatchApp,
        watchApp,
        WatchApplication,
        Widget,
        widget,
        WidgetApplication,
        WatchFace,
        Watchface,
        DataField,
        Datafield,
        Audio,
        AudioApplication,
        CiqAudioContent,
        Music,
        Clock,
        Activity
    }

    /// <summary>
    /// With [Flags], values combine bitwise and ToString lists member names; only None (0) is
    /// defined, so any other value prints as a plain number.
    /// </summary>
    [Flags]
    public enum Permission
    {
        None = 0
    }

    public class IqItemResponse
    {
        public Guid AppId { get; set; }
        public string Name { get; set; }
        public string DeveloperName { get; set; }
        public AppType Type { get; set; }
        public long Size { get; set; }
        /// <summary>
        /// A uint, the same type as IqAppRequest.Version, so the two compare without a cast.
        /// </summary>
        public uint LatestInternalVersionNumber { get; set; }
        public string LatestVersionName { get; set; }
        public bool PermissionsChanged { get; set; }
        public Permission[] Permissions { get; set; }
        /// <summary>
        /// Has three states: true, false, or null when never set.
        /// </summary>
        public bool? HasSettings { get; set; }
    }

    /// <summary>
    /// A positional record, so two requests with the same AppId and Version are equal and hash
    /// alike, which lets a set hold each pair once.
    /// </summary>
    public record IqAppRequest(Guid AppId, uint Version);

    public class IqAppResult
    {
        public Guid AppId { get; set; }
        /// <summary>
        /// A bare int with no enum behind it, so its codes are read as numbers.
        /// </summary>
        public int Status { get; set; }
    }

    public class AppStoreImage
    {
        public Guid AppId { get; set; }
        public string IconUrl { get; set; }
    }
}

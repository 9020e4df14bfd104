/*
 * The user settings of the program, each read and written through the base class's indexer under
 * its property name. The provider turns the DefaultSettingValue text into the property type when
 * the user's config file holds no stored value. Setters change only the in-memory value; the
 * config file is written only when the inherited Save is called.
 */
using System.Configuration;

namespace Dorleren.Omt.Express.Properties
{
    /// <summary>
    /// The user settings of the program, kept by .NET's settings provider in the user's config file.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a wrapper that locks the indexer for use from several threads.
        /// Every caller shares this one instance, so a value set through it is seen everywhere in
        /// the process.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// UserScopedSetting gives each Windows user a value of their own that can be changed at
        /// run time.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double Top
        {
            // The indexer returns object, so this cast relies on the declared type; for example,
            // with nothing stored, the text "100" is read as the double 100.
            get => (double)this[nameof(Top)];
            set => this[nameof(Top)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double Left
        {
            get => (double)this[nameof(Left)];
            set => this[nameof(Left)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string BackupPath
        {
            get => (string)this[nameof(BackupPath)];
            set => this[nameof(BackupPath)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsFirstRun
        {
            get => (bool)this[nameof(IsFirstRun)];
            set => this[nameof(IsFirstRun)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Upgraded
        {
            get => (bool)this[nameof(Upgraded)];
            set => this[nameof(Upgraded)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool HasSeenPrivacyUpdate
        {
            get => (bool)this[nameof(HasSeenPrivacyUpdate)];
            set => this[nameof(HasSeenPrivacyUpdate)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool WelcomeBannerVisible
        {
            get => (bool)this[nameof(WelcomeBannerVisible)];
            set => this[nameof(WelcomeBannerVisible)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool HasBackgroundExecutionPermissions
        {
            get => (bool)this[nameof(HasBackgroundExecutionPermissions)];
            set => this[nameof(HasBackgroundExecutionPermissions)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool HasExpressLaunchPermissions
        {
            get => (bool)this[nameof(HasExpressLaunchPermissions)];
            set => this[nameof(HasExpressLaunchPermissions)] = value;
        }
    }
}

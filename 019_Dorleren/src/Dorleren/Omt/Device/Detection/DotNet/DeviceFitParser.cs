/*
 * Reads a device's FIT capabilities file and turns it into device facts: the data types it
 * exchanges, course and workout limits, the settings it supports and a tree of settings menus.
 * Both constructors hand the stream to ParseFitFile. That method checks the file, then decodes it
 * twice through one broadcaster, with message handlers filling the shared lists and limit objects.
 * After the second read it groups the data types by name and builds the menu tree from the
 * collected groups and items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dynastream.Fit;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using NLog;

namespace Dorleren.Omt.Device.Detection.DotNet
{
    public partial class DeviceFitParser
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private List<DeviceDataType> m_dataTypes;
        private List<SettingsMenuGroup> m_settingsMenuGroups;
        private List<SettingsMenuItem> m_settingsMenuItems;
        /// <summary>
        /// Major and minor combine into SoftwareVersion. When both stay zero, the version string
        /// captured from the file creator is used instead.
        /// </summary>
        private int m_softwareVersionMajor = 0;
        private int m_softwareVersionMinor = 0;
        private string m_fileCreatorSoftwareVersion = "0";
        /// <summary>
        /// Shared by reference with every workout data type that OnFileCapabilitiesMesg builds, so
        /// keys added later still show up on those types.
        /// </summary>
        public DeviceDataType.ExtensionDataType WorkoutLimits;
        public DeviceDataType.ExtensionDataType CourseLimits;

        public ushort ManufacturerID { get; private set; }
        public ushort DeviceType { get; private set; }
        public string SoftwarePartNumber { get; private set; }
        public bool RequiresExplicitFileDelete { get; private set; }
        public bool IsSetupIncomplete { get; private set; }
        public ILookup<string, DeviceDataType> DataTypes { get; private set; }
        public List<DeviceFitSetting> SupportedSettings { get; private set; }
        public FitMenuGroup SettingsMenu { get; private set; }

        public string SoftwareVersion
        {
            get
            {
                // Example: major 2, minor 5 gives "2" + "05" = "205". The minor part is always
                // padded to two digits.
                if (m_softwareVersionMajor > 0 || m_softwareVersionMinor > 0)
                {
                    return m_softwareVersionMajor.ToString() + m_softwareVersionMinor.ToString("D2");
                }
                return m_fileCreatorSoftwareVersion;
            }
        }

        public List<DeviceUpdateFile> UpdateFiles { get; private set; }
        public bool HasHeartRateMonitor { get; private set; }
        public BatteryStatus BatteryStatus { get; private set; }

        public bool IsWifiSupported { get; private set; }
        public bool IsWifiVerificationSupported { get; private set; }

        public DeviceFitParser(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            // The file stream is disposed right after parsing, so all results must be taken from
            // it synchronously.
            using (var fs = System.IO.File.OpenRead(path))
            {
                ParseFitFile(fs);
            }
        }

        public DeviceFitParser(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            ParseFitFile(stream);
        }

        private void ParseFitFile(Stream fitSource)
        {
            // All collections and limit objects are recreated here. If parsing fails they stay
            // empty, while DataTypes and SettingsMenu stay null.
            m_dataTypes = new List<DeviceDataType>();
            SupportedSettings = new List<DeviceFitSetting>();
            m_settingsMenuGroups = new List<SettingsMenuGroup>();
            m_settingsMenuItems = new List<SettingsMenuItem>();
            UpdateFiles = new List<DeviceUpdateFile>();
            WorkoutLimits = new DeviceDataType.ExtensionDataType("WorkoutLimits", new Dictionary<string, string>());
            CourseLimits = new DeviceDataType.ExtensionDataType("CourseLimits", new Dictionary<string, string>());

            Dynastream.Fit.Decode decode = new Dynastream.Fit.Decode();
            MesgBroadcaster mesgBroadcaster = new MesgBroadcaster();

            decode.MesgEvent += mesgBroadcaster.OnMesg;
            decode.MesgDefinitionEvent += mesgBroadcaster.OnMesgDefinition;
            try
            {
                // IsFIT and CheckIntegrity run on the same stream before any handler is attached.
                // A file that fails either check only logs a warning and leaves the results empty.
                if (decode.IsFIT(fitSource) && decode.CheckIntegrity(fitSource))
                {
                    // The first pass listens only to message-capability records, so course and
                    // schedule limits are gathered before anything else is handled. The handler is
                    // removed before the second pass so those records are not added twice.
                    mesgBroadcaster.MesgCapabilitiesMesgEvent += OnMesgCapabilitiesMesg;
                    decode.Read(fitSource);
                    mesgBroadcaster.MesgCapabilitiesMesgEvent -= OnMesgCapabilitiesMesg;
                    mesgBroadcaster.FieldCapabilitiesMesgEvent += OnFieldCapabilitiesMesg;
                    mesgBroadcaster.MenuGroupMesgEvent += OnMenuGroupMesg;
                    mesgBroadcaster.MenuItemMesgEvent += OnMenuItemMesg;
                    mesgBroadcaster.FileIdMesgEvent += OnFileIDMesg;
                    mesgBroadcaster.SoftwareMesgEvent += OnSoftwareMesg;
                    mesgBroadcaster.FileCapabilitiesMesgEvent += OnFileCapabilitiesMesg;
                    mesgBroadcaster.CapabilitiesMesgEvent += OnCapabilitiesMesg;
                    mesgBroadcaster.HrmProfileMesgEvent += OnHrmProfileMesg;
                    mesgBroadcaster.FileCreatorMesgEvent += OnFileCreatorMesg;
                    mesgBroadcaster.DeviceInfoMesgEvent += OnDeviceInfoMesgEvent;
                    // The first Read consumed the stream, so it is rewound for the second pass.
                    // This needs a seekable stream.
                    fitSource.Position = 0;
                    decode.Read(fitSource);

                    // Grouping by name lets one file type carry several entries, for example both
                    // the directory entry and the NewFiles entry.
                    DataTypes = m_dataTypes.ToLookup(x => x.Name);
                    SettingsMenu = FormatSettingsMenu();
                }
                else
                {
                    Logger.Warn("Device FIT File Integrity Check Failed");
                }
            }
            catch (FitException e)
            {
                Logger.Warn(e, "DeviceFitParser failed to parse fit file.");
            }
        }

        private void OnFileIDMesg(object sender, MesgEventArgs e)
        {
            FileIdMesg mesg = (FileIdMesg)e.mesg;

            // A missing manufacturer or product becomes 0.
            ManufacturerID = mesg.GetManufacturer().GetValueOrDefault();
            DeviceType = mesg.GetProduct().GetValueOrDefault();
            // 65535 is ushort.MaxValue. Example: product 123 gives "006-B0123-00", and a missing
            // product (0) gives "006-B0000-00".
            if (DeviceType != 65535)
            {
                SoftwarePartNumber = string.Format("006-B{0}-00", DeviceType.ToString("D4"));
            }
        }

        private void OnMesgCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            MesgCapabilitiesMesg mesg = (MesgCapabilitiesMesg)e.mesg;

            // Only course and schedule files are read here. For courses, the per-file maximum of
            // laps, records and course points becomes a limit. For schedules, the schedule count
            // becomes MaxOccurrences.
            if (mesg.GetFile() == Dynastream.Fit.File.Course && mesg.GetMesgNum().HasValue)
            {
                switch (mesg.GetMesgNum())
                {
                    case (ushort) MesgNum.Lap:
                        CourseLimits.Items.Add("MaxCourseLaps", mesg.GetMaxPerFileType().ToString());
                        break;
                    case (ushort)MesgNum.Record:
                        CourseLimits.Items.Add("MaxCourseTrackPoints", mesg.GetMaxPerFileType().ToString());
                        break;
                    case (ushort)MesgNum.CoursePoint:
                        CourseLimits.Items.Add("MaxCoursePoints", mesg.GetMaxPerFileType().ToString());
                        break;
                }
            }
            else if (mesg.GetFile() == Dynastream.Fit.File.Schedules && mesg.GetMesgNum().HasValue)
            {
                switch (mesg.GetMesgNum())
                {
                    case (ushort)MesgNum.Schedule:
                        WorkoutLimits.Items.Add("MaxOccurrences", mesg.GetCount().ToString());
                        break;
                }
            }
        }

        private void OnFieldCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            FieldCapabilitiesMesg mesg = (FieldCapabilitiesMesg)e.mesg;
            // A file type of 4 gives "FIT_TYPE_4". A missing file type gives "FIT_TYPE_255".
            string fileType = string.Format("FIT_TYPE_{0}", (int?)mesg.GetFile() ?? 255);
            // Missing message or field numbers become 65535, which GetFitSettingType maps to
            // Unknown, so such records are dropped.
            ushort mesgNum = mesg.GetMesgNum() ?? 65535;
            ushort fieldNum = (ushort)(mesg.GetFieldNum() ?? 65535);
            var type = GetFitSettingType(mesgNum, fieldNum);
            // A missing scope is cast from 0.
            var scope = (FitSettingScope)(mesg.GetScope() ?? 0);

            if (type != FitSettingType.Unknown)
            {
                var fitSetting = new DeviceFitSetting(type, scope, fileType);
                SupportedSettings.Add(fitSetting);
            }
        }

        private void OnFileCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            FileCapabilitiesMesg mesg = (FileCapabilitiesMesg)e.mesg;

            string fileType = string.Format("FIT_TYPE_{0}", (int?)mesg.GetType() ?? 255);
            string directory;
            // If the string getter throws NullReferenceException, the raw directory bytes are
            // decoded with the system default encoding instead.
            try
            {
                directory = mesg.GetDirectoryAsString();
            }
            catch (NullReferenceException)
            {
                directory = mesg.GetDirectory() == null
                    ? null
                    : System.Text.Encoding.Default.GetString(mesg.GetDirectory());
            }

            if (string.IsNullOrWhiteSpace(directory))
            {
                // A blank or missing directory falls back to "./".
                directory = "./";
            }
            DeviceDataType.ExtensionDataType extensionDataType = null;
            if (mesg.GetType() == Dynastream.Fit.File.Course)
            {
                CourseLimits.Items.Add("MaxCourses", mesg.GetMaxCount().ToString());
                extensionDataType = CourseLimits;
            }
            else if (mesg.GetType() == Dynastream.Fit.File.Workout)
            {
                WorkoutLimits.Items.Add("MaxWorkouts", mesg.GetMaxCount().ToString());
                // Both workout limits take the same max count.
                WorkoutLimits.Items.Add("MaxUnscheduledWorkouts", mesg.GetMaxCount().ToString());
                extensionDataType = WorkoutLimits;
            }
            byte? flags = mesg.GetFlags();

            var extensionDataTypes = extensionDataType != null ? new[] {extensionDataType} : Enumerable.Empty<DeviceDataType.ExtensionDataType>();
            // When flags is null, the lifted & yields null and the comparison is false, so no
            // entry is added. Example: flags 0x06 sets both bits and adds two entries with the
            // same name, one for the directory read in both directions and one for "NewFiles"
            // output only.
            if ((flags & 0x02) == 2)
            {
                DeviceDataType dataType = new DeviceDataType(
                    fileType,
                    directory,
                    null,
                    "FIT",
                    null,
                    TransferDirectionType.InputOutput,
                    "FIT",
                    null,
                    false,
                    extensionDataTypes);
                m_dataTypes.Add(dataType);
            }

            if ((flags &0x04) == 4)
            {
                DeviceDataType dataType2 = new DeviceDataType(
                    fileType,
                    "NewFiles",
                    null,
                    "FIT",
                    null,
                    TransferDirectionType.OutputFromUnit,
                    "FIT",
                    null,
                    false,
                    extensionDataTypes);
                m_dataTypes.Add(dataType2);
            }
        }

        private void OnMenuItemMesg(object sender, MesgEventArgs e)
        {
            MenuItemMesg mesg = (MenuItemMesg)e.mesg;

            ushort mesgNum = mesg.GetMessageNumber() ?? 65535;
            ushort fieldNum = (ushort)(mesg.GetFieldNumber() ?? 65535);
            FitSettingType type = GetFitSettingType(mesgNum, fieldNum);
            if (type == FitSettingType.Unknown)
                return;

            ushort? parentIndex = mesg.GetParentIndex();
            // 65535 marks no parent. Such items are later dropped by FormatSettingsMenu with a
            // warning.
            if ((int?)parentIndex == 65535)
            {
                parentIndex = null;
            }
            // A missing applicability is cast from 0.
            var applicability = (FitSettingApplicability)(mesg.GetApplicability() ?? 0);
            SettingsMenuItem item = new SettingsMenuItem(type, (int?)parentIndex, applicability);
            m_settingsMenuItems.Add(item);
        }


        /// <summary>
        /// Maps a (message number, field number) pair to a setting. Only messages 179, 180 and 181
        /// with the listed field numbers are recognised; every other pair gives Unknown. Example:
        /// (180, 2) returns LiveTrackingMapShare.
        /// </summary>
        private FitSettingType GetFitSettingType(ushort mesgNum, ushort fieldNum)
        {
            switch (mesgNum)
            {
                case 179:
                    switch (fieldNum)
                    {
                        case 0:
                            return FitSettingType.LiveTracking;
                        case 1:
                            return FitSettingType.WeeklyLiveTracking;
                    }
                    break;

                case 180:
                    switch (fieldNum)
                    {
                        case 0:
                            return FitSettingType.LiveTrackingAutoStart;
                        case 1:
                            return FitSettingType.LiveTrackingMessaging;
                        case 2:
                            return FitSettingType.LiveTrackingMapShare;
                        case 3:
                            return FitSettingType.LiveTrackingBreadCrumb;
                        case 4:
                            return FitSettingType.LiveTrackingSendLiveLink;
                    }
                    break;

                case 181:
                    switch (fieldNum)
                    {
                        case 0:
                            return FitSettingType.WiFi;
                        case 1:
                            return FitSettingType.WiFiProxy;
                        case 2:
                            return FitSettingType.WiFiAutoUpload;
                        case 3:
                            return FitSettingType.WiFiAutoSync;
                    }
                    break;
            }

            return FitSettingType.Unknown;
        }

        /// <summary>
        /// Returns null only when neither groups nor items were collected. Otherwise it returns a
        /// root group with index ushort.MaxValue and no fields, whose children are the top-level
        /// groups.
        /// </summary>
        private FitMenuGroup FormatSettingsMenu()
        {
            if (!m_settingsMenuGroups.Any() && !m_settingsMenuItems.Any())
                return null;

            List<int> topLevelGroupIndexes = new List<int>();
            // ToDictionary throws ArgumentException if two groups share an index.
            Dictionary<int, SettingsMenuGroup> rawMenuGroups = m_settingsMenuGroups.ToDictionary(x => x.Index, y => y);
            foreach (SettingsMenuGroup settingsMenuGroup in m_settingsMenuGroups)
            {
                // A group with no parent, or with a parent index that is not among the collected
                // groups, becomes top-level. Any other group is attached to its parent's
                // ChildGroups.
                if (!settingsMenuGroup.ParentIndex.HasValue || !rawMenuGroups.ContainsKey(settingsMenuGroup.ParentIndex.Value))
                {
                    topLevelGroupIndexes.Add(settingsMenuGroup.Index);
                    continue;
                }

                rawMenuGroups[settingsMenuGroup.ParentIndex.Value].ChildGroups.Add(settingsMenuGroup);
            }

            var fitMenuFields = new Dictionary<int, IList<FitMenuField>>();
            foreach (SettingsMenuItem settingsMenuItem in m_settingsMenuItems)
            {
                FitMenuField fitMenuField = new FitMenuField(settingsMenuItem.SettingType, settingsMenuItem.Applicability);
                // Items are kept only if their parent group exists. If items arrive with no groups
                // at all, every item is dropped and the root has no children.
                if (!settingsMenuItem.ParentIndex.HasValue || !rawMenuGroups.ContainsKey(settingsMenuItem.ParentIndex.Value))
                {
                    Logger.Warn("Settings item {0} doesn't have a valid parent index. Ignoring.", settingsMenuItem.SettingType);
                    continue;
                }

                if (!fitMenuFields.ContainsKey(settingsMenuItem.ParentIndex.Value))
                {
                    fitMenuFields.Add(settingsMenuItem.ParentIndex.Value, new List<FitMenuField>());
                }

                fitMenuFields[settingsMenuItem.ParentIndex.Value].Add(fitMenuField);
            }

            var menuGroups = new Dictionary<int, FitMenuGroup>();
            foreach (SettingsMenuGroup rawMenuGroup in rawMenuGroups.Values)
            {
                // Every group is built here, so each top-level index is found in menuGroups below.
                CreateFitMenuGroup(rawMenuGroup, fitMenuFields, ref menuGroups);
            }

            List<FitMenuGroup> topLevelMenuGroups = new List<FitMenuGroup>();
            foreach (var groupIndex in topLevelGroupIndexes)
            {
                topLevelMenuGroups.Add(menuGroups[groupIndex]);
            }

            return new FitMenuGroup(ushort.MaxValue, topLevelMenuGroups, new List<FitMenuField>());
        }

        /// <summary>
        /// Builds children depth-first before the group itself. It caches each result by index, so
        /// a group reached both as a child and from the outer loop is built only once and the same
        /// instance is shared.
        /// </summary>
        private FitMenuGroup CreateFitMenuGroup(SettingsMenuGroup settingsMenuGroup, Dictionary<int, IList<FitMenuField>> fitMenuFields, ref Dictionary<int, FitMenuGroup> fitMenuGroups)
        {
            if (fitMenuGroups.ContainsKey(settingsMenuGroup.Index))
            {
                return fitMenuGroups[settingsMenuGroup.Index];
            }
            List<FitMenuGroup> childGroups = new List<FitMenuGroup>();
            foreach (SettingsMenuGroup menuGroup in settingsMenuGroup.ChildGroups)
            {
                childGroups.Add(CreateFitMenuGroup(menuGroup, fitMenuFields, ref fitMenuGroups));
            }
            // Groups without items get an empty field list rather than null.
            fitMenuFields.TryGetValue(settingsMenuGroup.Index, out var menuItems);
            FitMenuGroup fitMenuGroup = new FitMenuGroup(settingsMenuGroup.Index, childGroups, menuItems ?? new List<FitMenuField>());
            fitMenuGroups.Add(fitMenuGroup.Index, fitMenuGroup);
            return fitMenuGroup;
        }

        private class SettingsMenuGroup
        {
            private readonly int m_index;
            private readonly int? m_parentIndex;

            public int Index { get { return m_index; } }
            public int? ParentIndex { get { return m_parentIndex; } }

            /// <summary>
            /// Filled by FormatSettingsMenu when it links each group to its parent.
            /// </summary>
            public List<SettingsMenuGroup> ChildGroups { get; set; }

            public SettingsMenuGroup(int index, int? parentIndex)
            {
                m_index = index;
                m_parentIndex = parentIndex;
                ChildGroups = new List<SettingsMenuGroup>();
            }
        }

        private class SettingsMenuItem
        {
            private readonly FitSettingType m_settingType;
            private readonly int? m_parentIndex;
            private readonly FitSettingApplicability m_applicability;

            public FitSettingType SettingType { get { return m_settingType; } }
            public int? ParentIndex { get { return m_parentIndex; } }
            public FitSettingApplicability Applicability { get { return m_applicability; } }

            public SettingsMenuItem(FitSettingType settingType, int? parentIndex, FitSettingApplicability applicability)
            {
                m_settingType = settingType;
                m_parentIndex = parentIndex;
                m_applicability = applicability;
            }
        }
    }
}

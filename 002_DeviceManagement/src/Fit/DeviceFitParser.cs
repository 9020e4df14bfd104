/*
 * Reads a device's FIT capability file into a device description: flags, identity, course and
 * workout limits, file data types, firmware update files and a settings menu tree, then renders
 * that as XML and reads it back as an XmlDevice. Each public constructor stores the unit id and
 * model and runs ParseFitFile, which decodes the stream in two passes through a message
 * broadcaster: first only message-capability records, then every other handler. The handlers only
 * add to the shared lists, dictionaries and properties. FormatSettingsMenu and CreateXmlDevice run
 * after the second pass and read that state. If the integrity check fails or a FitException is
 * thrown, XmlDevice and SettingsMenu stay null.
 */
using Dynastream.Fit;
using DeviceManagement.Ant;
using DeviceXmlUtil;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using File = Dynastream.Fit.File;

namespace DeviceManagement.Fit
{
    internal class DeviceFitParser : IDeviceFitInfo
    {
        public static readonly ILogger _logger = Log.CreateLogger<DeviceFitParser>();

        /// <summary>
        /// Name of the single WiFi data type that OnCapabilitiesMesg adds for ANT devices; it is
        /// also the guard against adding that type twice.
        /// </summary>
        private const string WifiDataType = "WiFiConfiguration";
        private readonly uint _unitId;
        private readonly string _model;
        private readonly bool _isAnt;
        /// <summary>
        /// Mass-storage data types, in the order the handlers add them; CreateXmlDevice writes one
        /// DataType element for each.
        /// </summary>
        private readonly List<DataType> _dataTypes = new List<DataType>();
        private readonly List<SettingsMenuGroup> _settingsMenuGroups = new List<SettingsMenuGroup>();
        private readonly List<SettingsMenuItem> _settingsMenuItems = new List<SettingsMenuItem>();
        /// <summary>
        /// Workout and course limits. OnFileCapabilitiesMesg puts these same dictionary instances,
        /// not copies, into a data type's extensions, so keys added later also appear in every data
        /// type that holds them.
        /// </summary>
        private readonly Dictionary<string, string> _workoutLimits = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _courseLimits = new Dictionary<string, string>();
        private readonly List<DeviceFitSetting> _supportedSettings = new List<DeviceFitSetting>();
        /// <summary>
        /// Set only when a software message's part number matches SoftwarePartNumber; otherwise
        /// SoftwareVersionString falls back to _fileCreatorSoftwareVersion.
        /// </summary>
        private Version _softwareVersion;
        private ushort? _fileCreatorSoftwareVersion;

        public List<UpdateFile> UpdateFiles { get; } = new List<UpdateFile>();

        public DeviceFitParser(XmlDevice xmlDevice, byte[] fitBytes)
            : this(xmlDevice.Id, xmlDevice.Model.Description)
        {
            // The stream is created here and disposed once parsing finishes; nothing built from it
            // keeps a reference to it.
            using var stream = new MemoryStream(fitBytes);
            ParseFitFile(stream);
        }
        /// <summary>
        /// The caller owns this stream; ParseFitFile reads it without disposing it.
        /// </summary>
        public DeviceFitParser(XmlDevice xmlDevice, MemoryStream stream)
            : this(xmlDevice.Id, xmlDevice.Model.Description)
        {
            ParseFitFile(stream);
        }

        public DeviceFitParser(IAntDevice antDevice, Stream stream)
            : this(antDevice.UnitId, antDevice.Model)
        {
            // Must be set before ParseFitFile, because OnCapabilitiesMesg and CreateXmlDevice
            // branch on _isAnt while parsing.
            _isAnt = true;
            ParseFitFile(stream);
        }

        /// <summary>
        /// Runs first for every public constructor, so _unitId and _model are already set when
        /// CreateXmlDevice uses them.
        /// </summary>
        private DeviceFitParser(uint unitId, string model)
        {
            _unitId = unitId;
            _model = model;
        }

        /// <summary>
        /// Builds a new immutable snapshot on each access; later changes to the list do not reach
        /// an array already returned.
        /// </summary>
        public ImmutableArray<DeviceFitSetting> SupportedSettings => _supportedSettings.ToImmutableArray();

        public ushort MfgId { get; private set; }
        public ushort DeviceType { get; private set; }
        public string SoftwarePartNumber { get; private set; }
        public bool RequiresExplicitFileDelete { get; private set; }
        public bool IsSetupIncomplete { get; private set; }
        public bool HasHeartRateMonitor { get; private set; }
        public bool IsWifiSupported { get; private set; }
        public bool IsWifiVerificationSupported { get; private set; }
        public BatteryStatus? BatteryStatus { get; private set; }
        public FitMenuGroup SettingsMenu { get; private set; }
        /// <summary>
        /// Joins the major number with a two-digit minor. For example, 3.46 gives "346" and 3.5
        /// gives "305". Without a matched software version it uses the file creator version, or "0"
        /// if none was read.
        /// </summary>
        private string SoftwareVersionString
        {
            get
            {
                if (_softwareVersion != null)
                {
                    return string.Format("{0}{1:D2}", _softwareVersion.Major, _softwareVersion.Minor);
                }
                else
                {
                    return string.Format("{0}", _fileCreatorSoftwareVersion.GetValueOrDefault());
                }
            }
        }
        public XmlDevice XmlDevice { get; private set; }

        private void ParseFitFile(Stream fitSource)
        {
            var decode = new Decode();
            var broadcaster = new MesgBroadcaster();
            decode.MesgEvent += broadcaster.OnMesg;

            decode.MesgDefinitionEvent += broadcaster.OnMesgDefinition;

            try
            {
                // The non-short-circuit & makes CheckIntegrity run even when IsFIT is false. Both
                // must be true before any message is read.
                if (decode.IsFIT(fitSource) & decode.CheckIntegrity(fitSource))
                {
                    // The first pass listens only for message-capability records, so the course
                    // and workout limit dictionaries are filled before the second pass handles the
                    // file-capability records that attach them.
                    broadcaster.MesgCapabilitiesMesgEvent += OnMesgCapabilitiesMesg;
                    decode.Read(fitSource);
                    // Unsubscribed before the second pass so those records are not counted a
                    // second time.
                    broadcaster.MesgCapabilitiesMesgEvent -= OnMesgCapabilitiesMesg;

                    broadcaster.FieldCapabilitiesMesgEvent += OnFieldCapabilitiesMesg;
                    broadcaster.MenuGroupMesgEvent += OnMenuGroupMesg;
                    broadcaster.MenuItemMesgEvent += OnMenuItemMesg;
                    broadcaster.FileIdMesgEvent += OnFileIDMesg;
                    broadcaster.SoftwareMesgEvent += OnSoftwareMesg;
                    broadcaster.FileCapabilitiesMesgEvent += OnFileCapabilitiesMesg;
                    broadcaster.CapabilitiesMesgEvent += OnCapabilitiesMesg;
                    broadcaster.HrmProfileMesgEvent += OnHrmProfileMesg;
                    broadcaster.FileCreatorMesgEvent += OnFileCreatorMesg;
                    broadcaster.DeviceInfoMesgEvent += OnDeviceInfoMesgEvent;

                    decode.Read(fitSource);

                    // Must run after the second pass, because it needs every menu group and item
                    // collected by the handlers.
                    SettingsMenu = FormatSettingsMenu();

                    // Runs last because it reads the identity, data types, update files and HRM
                    // flag filled in during the second pass.
                    XmlDevice = CreateXmlDevice();
                }
                else
                {
                    _logger.LogWarning("Device FIT File Integrity Check Failed");
                }
            }
            catch (FitException ex)
            {
                _logger.LogWarning(ex, "DeviceFitParser failed to parse fit file.");
            }
        }

        /// <summary>
        /// A missing manufacturer or product reads as 0. A later file_id message overwrites the
        /// values from an earlier one.
        /// </summary>
        private void OnFileIDMesg(object sender, MesgEventArgs e)
        {
            var mesg = (FileIdMesg)e.mesg;
            MfgId = mesg.GetManufacturer().GetValueOrDefault();
            DeviceType = mesg.GetProduct().GetValueOrDefault();
            // 0xFFFF is the FIT invalid value for a uint16 product, so no part number is built.
            // For example, product 1234 gives "006-B1234-00", and a missing product (0) gives
            // "006-B0000-00".
            if (DeviceType != 0xFFFF)
            {
                SoftwarePartNumber = string.Format("006-B{0:D4}-00", DeviceType);
            }
        }

        /// <summary>
        /// Each flag here is only ever set to true, so a later message that lacks a flag cannot
        /// clear it.
        /// </summary>
        private void OnCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            var mesg = (CapabilitiesMesg)e.mesg;
            if (mesg.GetWifiSupported() == Bool.True)
            {
                IsWifiSupported = true;

                if (_isAnt)
                {
                    // Guarded by name, so several capability messages still add only one WiFi data
                    // type.
                    if (!_dataTypes.Any(i => i.Name == WifiDataType))
                    {
                        var location = new DataType.FileLocation(WifiDataType) { FileExtension = "BIN", BaseName = "OUT" };
                        var file = new DataType.File("WIFI", location, TransferDirection.InputOutput);

                        _dataTypes.Add(new DataType(WifiDataType, new[] { file }, null));
                    }
                }
            }

            var connectivity = mesg.GetConnectivitySupported();
            // Without a connectivity value, none of the bit flags below are checked.
            if (!connectivity.HasValue)
            {
                return;
            }

            // Bit 10 sets RequiresExplicitFileDelete only for ANT devices; bits 11 and 25 apply to
            // every transport.
            if (_isAnt && ((connectivity.Value & (1 << 10)) != 0))
            {
                RequiresExplicitFileDelete = true;
            }
            if ((connectivity.Value & (1 << 11)) != 0)
            {
                IsSetupIncomplete = true;
            }
            if ((connectivity.Value & (1 << 25)) != 0)
            {
                IsWifiVerificationSupported = true;
            }
        }

        private void OnMesgCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            var mesg = (MesgCapabilitiesMesg)e.mesg;

            // Only course records with message numbers 19, 20 or 32 and schedule records with
            // message number 28 are kept; everything else is ignored. A repeated record overwrites
            // the earlier value under the same key.
            if (mesg.GetFile() == File.Course)
            {
                switch (mesg.GetMesgNum())
                {
                    case 19:
                        // ToString on a missing nullable value gives an empty string, so the key
                        // is still written, with empty text.
                        _courseLimits["MaxCourseLaps"] = mesg.GetMaxPerFileType().ToString();
                        break;

                    case 20:
                        _courseLimits["MaxCourseTrackPoints"] = mesg.GetMaxPerFileType().ToString();
                        break;

                    case 32:
                        _courseLimits["MaxCoursePoints"] = mesg.GetMaxPerFileType().ToString();
                        break;
                }
            }
            else if (mesg.GetFile() == File.Schedules && mesg.GetMesgNum() == 28)
            {
                _workoutLimits["MaxOccurrences"] = mesg.GetCount().ToString();
            }
        }

        private void OnFieldCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            var mesg = (FieldCapabilitiesMesg)e.mesg;

            // A missing file type becomes the numeric value of File.Invalid, so the text always
            // has the form FIT_TYPE_n.
            var file = $"FIT_TYPE_{(int)mesg.GetFile().GetValueOrDefault(File.Invalid)}";
            var settingType = GetFitSettingType(mesg.GetMesgNum(), mesg.GetFieldNum());
            // A missing scope becomes scope 0.
            var scope = (FitSettingScope)(mesg.GetScope() ?? 0);

            // Only settings that GetFitSettingType recognises are recorded. Duplicates are not
            // removed.
            if (settingType != FitSettingType.Unknown)
            {
                var deviceFitSetting = new DeviceFitSetting(settingType, scope, file);
                _supportedSettings.Add(deviceFitSetting);
            }
        }

        private void OnSoftwareMesg(object sender, MesgEventArgs e)
        {
            var mesg = (SoftwareMesg)e.mesg;
            var version = mesg.GetVersion();
            var partNumber = mesg.GetPartNumberAsString();
            // Negative or missing versions and messages without a part number produce no update
            // file.
            if (partNumber != null && version.HasValue && version.Value >= 0)
            {
                // Rounds the version to two decimals before splitting it. For example, 3.456 gives
                // 346.1, which truncates to 346, so major is 3 and minor is 46.
                var versionNumber = (int)(version * 100 + 0.5);
                int major = versionNumber / 100;
                int minor = versionNumber - 100 * major;

                var firmwareUpdate = new Version(major, minor);

                var updateFile = new UpdateFile(partNumber, firmwareUpdate, null, null);

                // Keeps only the highest version seen for each part number. An equal or lower
                // version is dropped; a higher one replaces all earlier entries for that part.
                if (!UpdateFiles.Any(x => x.PartNumber == updateFile.PartNumber && x.Version >= updateFile.Version))
                {
                    UpdateFiles.RemoveAll(x => x.PartNumber == updateFile.PartNumber);
                    UpdateFiles.Add(updateFile);
                    // Compares against SoftwarePartNumber as OnFileIDMesg has set it so far in
                    // this pass. A software message decoded before the file_id message therefore
                    // cannot match.
                    if (partNumber == SoftwarePartNumber)
                    {
                        _softwareVersion = firmwareUpdate;
                    }
                }
            }
        }

        private void OnFileCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            var mesg = (FileCapabilitiesMesg)e.mesg;
            const string dirEnumPrefix = "FIT_TYPE_{0}";
            // In this message type, GetType is the FIT field accessor that returns the file type,
            // not object.GetType. The name takes the form FIT_TYPE_n.
            var dir = string.Format(dirEnumPrefix, (int)(mesg.GetType() ?? File.Invalid));
            string directory = null;
            // If the string accessor throws a NullReferenceException, the raw directory bytes are
            // decoded with the platform default encoding instead.
            try
            {
                directory = mesg.GetDirectoryAsString();
            }
            catch (NullReferenceException)
            {
                if (mesg.GetDirectory() != null)
                {
                    directory = Encoding.Default.GetString(mesg.GetDirectory());
                }
            }

            // An empty or whitespace directory becomes "./".
            if (string.IsNullOrWhiteSpace(directory))
            {
                directory = "./";
            }

            var extensions = new Dictionary<string, Dictionary<string, string>>();
            // The shared limit dictionary is attached by reference. Both workout keys hold the
            // same max count.
            if (mesg.GetType() == File.Course)
            {
                _courseLimits["MaxCourses"] = mesg.GetMaxCount().ToString();

                extensions["CourseLimits"] = _courseLimits;
            }
            else if (mesg.GetType() == File.Workout)
            {
                _workoutLimits["MaxWorkouts"] = mesg.GetMaxCount().ToString();
                _workoutLimits["MaxUnscheduledWorkouts"] = mesg.GetMaxCount().ToString();

                extensions["WorkoutLimits"] = _workoutLimits;
            }

            var flags = mesg.GetFlags();

            // Flag bit 1 adds an output data type at the directory. Flag bit 2 adds an input data
            // type under NewFiles. Both can apply, giving two data types with the same name.
            if (NewFilesSupported(flags))
            {
                var location = new DataType.FileLocation(directory) { FileExtension = "FIT" };
                var file = new DataType.File("FIT", location, TransferDirection.OutputFromUnit);

                _dataTypes.Add(new DataType(dir, new[] { file }, extensions));
            }
            if (NewFilesWriteable(flags))
            {
                var location = new DataType.FileLocation("NewFiles") { FileExtension = "FIT" };
                var file = new DataType.File("FIT", location, TransferDirection.InputToUnit);

                _dataTypes.Add(new DataType(dir, new[] { file }, extensions));
            }

            // Local Functions
            bool NewFilesSupported(byte? f) => (f & (1 << 1)) == (1 << 1);
            bool NewFilesWriteable(byte? f) => (f & (1 << 2)) == (1 << 2);
        }

        private void OnHrmProfileMesg(object sender, MesgEventArgs e)
        {
            var mesg = (HrmProfileMesg)e.mesg;
            // Any enabled HRM profile sets the flag; later profiles never clear it.
            if (mesg.GetEnabled() == Bool.True)
            {
                HasHeartRateMonitor = true;
            }
        }

        private void OnFileCreatorMesg(object sender, MesgEventArgs e)
        {
            var mesg = (FileCreatorMesg)e.mesg;
            // A later file creator message overwrites the earlier value, and a missing value sets
            // it back to null.
            _fileCreatorSoftwareVersion = mesg.GetSoftwareVersion();
        }

        private void OnMenuGroupMesg(object sender, MesgEventArgs e)
        {
            var mesg = (MenuGroupMesg)e.mesg;
            // A group without an index gets ushort.MaxValue. A parent of ushort.MaxValue means the
            // group has no parent and becomes a root.
            ushort index = mesg.GetMessageIndex() ?? ushort.MaxValue;
            ushort? parentIndex = mesg.GetParentIndex();
            if (parentIndex == ushort.MaxValue)
            {
                parentIndex = null;
            }
            var settingsMenuGroup = new SettingsMenuGroup(index, (int?)parentIndex);
            _settingsMenuGroups.Add(settingsMenuGroup);
        }

        private void OnMenuItemMesg(object sender, MesgEventArgs e)
        {
            var mesg = (MenuItemMesg)e.mesg;
            // Only items whose message and field map to a known setting type are kept; the rest
            // are dropped here.
            var settingType = GetFitSettingType(mesg.GetMessageNumber(), mesg.GetFieldNumber());
            if (settingType == FitSettingType.Unknown)
            {
                return;
            }

            var parentIndex = mesg.GetParentIndex();
            if (parentIndex == ushort.MaxValue)
            {
                parentIndex = null;
            }

            // A missing applicability becomes 0.
            var applicability = (FitSettingApplicability)(mesg.GetApplicability() ?? (byte)0);

            var settingsMenuItem = new SettingsMenuItem(settingType, parentIndex, applicability);
            _settingsMenuItems.Add(settingsMenuItem);
        }

        /// <summary>
        /// Maps a FIT message number and field number to a setting type. A null message or field
        /// number, and any pair not listed, gives Unknown. Casting a null byte to a nullable enum
        /// gives null, so HasValue covers a missing field number.
        /// </summary>
        private FitSettingType GetFitSettingType(ushort? mesgNum, byte? fieldNum)
        {
            if (mesgNum == null)
            {
                return FitSettingType.Unknown;
            }

            switch (mesgNum.Value)
            {
                // BikeLightAutoSetting
                case 179:
                    var autoSetting = (BikelightAutoSettings?)fieldNum;
                    if (autoSetting.HasValue)
                    {
                        switch (autoSetting.Value)
                        {
                            case BikelightAutoSettings.Deceleration:
                                return FitSettingType.BikelightAutoDeceleration;
                            case BikelightAutoSettings.PowerConservation:
                                return FitSettingType.BikelightAutoPowerConservation;
                        }
                    }
                    break;

                // BikeLightButtonSetting
                case 180:
                    var buttonSetting = (BikelightButtonSettings?)fieldNum;
                    if (buttonSetting.HasValue)
                    {
                        switch (buttonSetting.Value)
                        {
                            case BikelightButtonSettings.Overdrive:
                                return FitSettingType.BikelightButtonOverdrive;
                            case BikelightButtonSettings.High:
                                return FitSettingType.BikelightButtonHigh;
                            case BikelightButtonSettings.Medium:
                                return FitSettingType.BikelightButtonMedium;
                            case BikelightButtonSettings.Low:
                                return FitSettingType.BikelightButtonLow;
                            case BikelightButtonSettings.Flashing:
                                return FitSettingType.BikelightButtonFlashing;
                        }
                    }
                    break;

                // BikeLightControllerAutoSetting
                case 181:
                    var autoControllerSetting = (BikelightControllerAutoSettings?)fieldNum;
                    if (autoControllerSetting.HasValue)
                    {
                        switch (autoControllerSetting.Value)
                        {
                            case BikelightControllerAutoSettings.OnOff:
                                return FitSettingType.BikelightControllerAutoOnOff;
                            case BikelightControllerAutoSettings.LightIntensity:
                                return FitSettingType.BikelightControllerAutoLightIntensity;
                            case BikelightControllerAutoSettings.TurnSignalCancellation:
                                return FitSettingType.BikelightControllerAutoTurnSignalCancellation;
                            case BikelightControllerAutoSettings.BeamMode:
                                return FitSettingType.BikelightControllerAutoBeamMode;
                        }
                    }
                    break;
            }

            return FitSettingType.Unknown;
        }

        /// <summary>
        /// Builds the menu tree from the collected groups and items. The tree has a synthetic top
        /// group with index ushort.MaxValue and no fields, whose children are the root groups. With
        /// neither groups nor items it returns null. It adds to ChildGroups on the collected
        /// groups, so it is only meant to run once, as ParseFitFile does.
        /// </summary>
        private FitMenuGroup FormatSettingsMenu()
        {
            if (!_settingsMenuGroups.Any() && !_settingsMenuItems.Any())
            {
                return null;
            }

            var rootGroupIndexes = new List<int>();

            var settingsMenuGroupWithIndexes = new Dictionary<int, SettingsMenuGroup>();
            foreach (var settingsMenuGroup in _settingsMenuGroups)
            {
                // The first group seen for an index wins; later ones with the same index are
                // logged and left out of the tree.
                if (settingsMenuGroupWithIndexes.ContainsKey(settingsMenuGroup.Index))
                {
                    _logger.LogWarning($"Settings group {settingsMenuGroup.Index} is defined more than once. Ignoring duplicate.");
                    continue;
                }

                settingsMenuGroupWithIndexes.Add(settingsMenuGroup.Index, settingsMenuGroup);
            }

            foreach (var settingsMenuGroup in _settingsMenuGroups)
            {
                // Skips the duplicates dropped above, so only the group stored in the dictionary
                // is placed in the tree.
                if (!ReferenceEquals(settingsMenuGroupWithIndexes[settingsMenuGroup.Index], settingsMenuGroup))
                {
                    continue;
                }

                // A group becomes a root when it has no parent, its parent index is unknown, or
                // its parent chain leads back to itself. Because groups in a cycle never become
                // children, ChildGroups forms no loop and CreateFitMenuGroup's recursion ends.
                if (!settingsMenuGroup.ParentIndex.HasValue ||
                    !settingsMenuGroupWithIndexes.ContainsKey(settingsMenuGroup.ParentIndex.Value) ||
                    HasCyclicParent(settingsMenuGroup, settingsMenuGroupWithIndexes))
                {
                    rootGroupIndexes.Add(settingsMenuGroup.Index);
                }
                else
                {
                    settingsMenuGroupWithIndexes[settingsMenuGroup.ParentIndex.Value].ChildGroups
                        .Add(settingsMenuGroup);
                }
            }

            var fitMenuFieldsWithParentIndexes = new Dictionary<int, IList<FitMenuField>>();
            foreach (var settingsMenuItem in _settingsMenuItems)
            {
                var menuField = new FitMenuField(settingsMenuItem.SettingType, settingsMenuItem.Applicability);
                // Items need a parent that is a known group. Items are never placed at the top
                // level.
                if (!settingsMenuItem.ParentIndex.HasValue ||
                    !settingsMenuGroupWithIndexes.ContainsKey(settingsMenuItem.ParentIndex.Value))
                {
                    _logger.LogWarning($"Settings item {settingsMenuItem.SettingType} doesn't have a valid parent index. Ignoring.");
                    continue;
                }

                if (!fitMenuFieldsWithParentIndexes.ContainsKey(settingsMenuItem.ParentIndex.Value))
                {
                    fitMenuFieldsWithParentIndexes.Add(settingsMenuItem.ParentIndex.Value, new List<FitMenuField>());
                }

                fitMenuFieldsWithParentIndexes[settingsMenuItem.ParentIndex.Value].Add(menuField);
            }

            var fitMenuGroups = new Dictionary<int, FitMenuGroup>(); // Stops of creating duplicate FitMenuGroups.

            // Every stored group is built once and cached, including groups reached only as
            // children, so each root index below can be found in fitMenuGroups.
            foreach (var settingsMenuGroup in settingsMenuGroupWithIndexes.Values)
            {
                CreateFitMenuGroup(settingsMenuGroup, fitMenuFieldsWithParentIndexes, ref fitMenuGroups);

            }

            var groups = new List<FitMenuGroup>();
            foreach (var rootGroupIndex in rootGroupIndexes)
            {
                groups.Add(fitMenuGroups[rootGroupIndex]);
            }

            return new FitMenuGroup(ushort.MaxValue, groups, new List<FitMenuField>());
        }

        /// <summary>
        /// Follows parent links from the group and returns true only when the chain comes back to
        /// this same group. Example: if 1 has parent 2 and 2 has parent 1, group 1 gives true. A
        /// group 3 whose parent is 1 enters that loop without returning to 3, so it gives false and
        /// 3 becomes a child of 1.
        /// </summary>
        private static bool HasCyclicParent(SettingsMenuGroup group, Dictionary<int, SettingsMenuGroup> groups)
        {
            var visited = new HashSet<int> { group.Index };
            var current = group;
            // When TryGetValue fails it sets current to null, but the loop condition is then
            // false, so current is not used again.
            while (current.ParentIndex.HasValue && groups.TryGetValue(current.ParentIndex.Value, out current))
            {
                if (!visited.Add(current.Index))
                {
                    return current.Index == group.Index;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a group's children depth-first, then attaches the items collected for its index,
        /// or an empty list. The cache means a group reached by several paths is built only once.
        /// </summary>
        private FitMenuGroup CreateFitMenuGroup(SettingsMenuGroup settingsMenuGroup, Dictionary<int, IList<FitMenuField>> fitMenuFields, ref Dictionary<int, FitMenuGroup> fitMenuGroups)
        {
            if (fitMenuGroups.ContainsKey(settingsMenuGroup.Index))
            {
                return fitMenuGroups[settingsMenuGroup.Index];
            }

            var childGroup = new List<FitMenuGroup>();
            foreach (var childSettingsMenuGroup in settingsMenuGroup.ChildGroups)
            {
                childGroup.Add(CreateFitMenuGroup(childSettingsMenuGroup, fitMenuFields, ref fitMenuGroups));
            }

            fitMenuFields.TryGetValue(settingsMenuGroup.Index, out var menuFields);

            var fitMenuGroup = new FitMenuGroup(settingsMenuGroup.Index, childGroup, menuFields ?? new List<FitMenuField>());
            fitMenuGroups.Add(fitMenuGroup.Index, fitMenuGroup);
            return fitMenuGroup;
        }

        private void OnDeviceInfoMesgEvent(object sender, MesgEventArgs e)
        {
            var mesg = (DeviceInfoMesg)e.mesg;
            var batteryStatus = mesg.GetBatteryStatus();

            // The last device info message decides the value. A later message without a battery
            // status sets it back to null.
            BatteryStatus = batteryStatus.HasValue ? (BatteryStatus)batteryStatus.Value : (BatteryStatus?)null;
        }

        /// <summary>
        /// Writes the collected state as a device XML document, then deserializes that text with
        /// Serializer to produce the XmlDevice.
        /// </summary>
        private XmlDevice CreateXmlDevice()
        {
            XNamespace xmlns = XNamespace.Get("http://www.dorleren.com/xmlschemas/DorlerenDevice/v2");
            XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
            XNamespace schemaLocation =
                XNamespace.Get(
                    "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2 http://www.dorleren.com/xmlschemas/DorlerenDevicev2.xsd");

            var device = new XElement(xmlns + "Device",
                new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                new XAttribute(xsi + "schemaLocation", schemaLocation));

            // PartNumber is null, so it is written empty, when no valid product was read.
            var model = new XElement(xmlns + "Model");
            model.Add(new XElement(xmlns + "PartNumber", SoftwarePartNumber));
            model.Add(new XElement(xmlns + "SoftwareVersion", SoftwareVersionString));
            model.Add(new XElement(xmlns + "Description", _model));
            device.Add(model);
            device.Add(new XElement(xmlns + "Id", _unitId));

            var massStorageMode = new XElement(xmlns + "MassStorageMode");

            foreach (var dataType in _dataTypes)
            {
                var xmlDataType = new XElement(xmlns + "DataType");
                xmlDataType.Add(new XElement(xmlns + "Name", dataType.Name));
                foreach (var file in dataType.Files)
                {
                    var xmlFile = new XElement(xmlns + "File");
                    xmlFile.Add(new XElement(xmlns + "Specification",
                        new XElement(xmlns + "Identifier", file.Specification.Identifier.ToUpper())));

                    var location = new XElement(xmlns + "Location");
                    // ANT devices use the data type name as the path; other devices use the path
                    // stored in the file location.
                    if (_isAnt)
                    {
                        location.Add(new XElement(xmlns + "Path", dataType.Name));
                    }
                    else
                    {
                        location.Add(new XElement(xmlns + "Path", file.Location.Path));
                    }

                    if (!string.IsNullOrWhiteSpace(file.Location.BaseName))
                    {
                        location.Add(new XElement(xmlns + "BaseName", file.Location.BaseName));
                    }

                    if (!string.IsNullOrWhiteSpace(file.Location.FileExtension))
                    {
                        location.Add(new XElement(xmlns + "FileExtension", file.Location.FileExtension));
                    }

                    if (location.HasElements)
                    {
                        xmlFile.Add(location);
                    }

                    switch (file.TransferDirection)
                    {
                        case TransferDirection.InputToUnit:
                            xmlFile.Add(new XElement(xmlns + "TransferDirection", "InputToUnit"));
                            break;
                        case TransferDirection.InputOutput:
                            xmlFile.Add(new XElement(xmlns + "TransferDirection", "InputOutput"));
                            break;
                        case TransferDirection.OutputFromUnit:
                            xmlFile.Add(new XElement(xmlns + "TransferDirection", "OutputFromUnit"));
                            break;
                    }

                    if (xmlFile.HasElements)
                    {
                        xmlDataType.Add(xmlFile);
                    }
                }

                // Only the WorkoutLimits and CourseLimits extension keys are written; any other
                // key is ignored.
                if (dataType.Extensions.ContainsKey("WorkoutLimits") || dataType.Extensions.ContainsKey("CourseLimits"))
                {
                    XNamespace extXmlns = XNamespace.Get("http://www.dorleren.com/xmlschemas/FitnessDeviceLimits/v1");
                    var extensions = new XElement(xmlns + "Extensions");

                    if (dataType.Extensions.TryGetValue("WorkoutLimits", out var workoutLimits))
                    {
                        extensions.Add(GetExtensionItem(extXmlns, "WorkoutLimits", workoutLimits));
                    }

                    if (dataType.Extensions.TryGetValue("CourseLimits", out var courseLimits))
                    {
                        extensions.Add(GetExtensionItem(extXmlns, "CourseLimits", courseLimits));
                    }

                    xmlDataType.Add(extensions);
                }

                massStorageMode.Add(xmlDataType);
            }

            // Holds at most one entry per part number, because OnSoftwareMesg keeps only the
            // highest version of each.
            foreach (var updateFile in UpdateFiles)
            {
                var xmlUpdateFile = new XElement(xmlns + "UpdateFile");
                xmlUpdateFile.Add(new XElement(xmlns + "PartNumber", updateFile.PartNumber));

                var xmlVersion = new XElement(xmlns + "Version");
                xmlVersion.Add(new XElement(xmlns + "Major", updateFile.Version.Major));
                xmlVersion.Add(new XElement(xmlns + "Minor", updateFile.Version.Minor));
                xmlUpdateFile.Add(xmlVersion);

                massStorageMode.Add(xmlUpdateFile);
            }

            // MassStorageMode is left out when there are no data types and no update files.
            if (massStorageMode.HasElements)
            {
                device.Add(massStorageMode);
            }

            if (HasHeartRateMonitor)
            {
                var extensions = new XElement(xmlns + "Extensions");
                var xmlns1 = XNamespace.Get("http://www.dorleren.com/xmlschemas/VivoExt/v1");
                var vivoExt = new XElement(xmlns1 + "VivoExt");
                vivoExt.Add(new XElement(xmlns1 + "HR", "T"));
                extensions.Add(vivoExt);

                device.Add(extensions);
            }

            var xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), device);
            var sourceString = xDoc.ToString();

            // The XML is encoded as UTF-8 bytes to match the declaration, then read back through
            // Serializer.
            using (var readStream = new MemoryStream(Encoding.UTF8.GetBytes(sourceString)))
            {
                return Serializer.Deserialize(readStream);
            }
        }

        /// <summary>
        /// Writes each key and value as a child element named after the key. For example, course
        /// limits with MaxCourses set to "10" become a CourseLimits element containing a MaxCourses
        /// element with the text 10.
        /// </summary>
        private XElement GetExtensionItem(XNamespace extXmlns, string name, IEnumerable<KeyValuePair<string, string>> extensions)
        {
            var xElement = new XElement(extXmlns + name);

            foreach (var extension in extensions)
            {
                xElement.Add(new XElement(extXmlns + extension.Key, extension.Value));
            }

            return xElement;
        }

        /// <summary>
        /// Menu group as read from the file. FormatSettingsMenu fills ChildGroups, and
        /// CreateFitMenuGroup turns each group into a FitMenuGroup.
        /// </summary>
        private class SettingsMenuGroup
        {
            public SettingsMenuGroup(int index, int? parentIndex)
            {
                Index = index;
                ParentIndex = parentIndex;
                ChildGroups = new List<SettingsMenuGroup>();
            }

            public int Index { get; }
            public int? ParentIndex { get; }
            public List<SettingsMenuGroup> ChildGroups { get; }
        }

        /// <summary>
        /// Menu item that has a known setting type. FormatSettingsMenu groups items under their
        /// parent group by ParentIndex.
        /// </summary>
        private class SettingsMenuItem
        {
            public SettingsMenuItem(FitSettingType settingType, int? parentIndex, FitSettingApplicability applicability)
            {
                SettingType = settingType;
                ParentIndex = parentIndex;
                Applicability = applicability;
            }

            public FitSettingType SettingType { get; }
            public int? ParentIndex { get; }
            public FitSettingApplicability Applicability { get; }
        }
    }
}

namespace Dynastream.Fit
{
    /// <summary>
    /// Global message numbers. Those the FIT format defines keep its numbers; the messages the
    /// format leaves to a maker's own profile and that no file here numbers take numbers from
    /// the format's manufacturer range (0xFF00 up).
    /// </summary>
    public static class MesgNum
    {
        public const ushort FileId = 0;
        public const ushort Capabilities = 1;
        public const ushort HrmProfile = 4;
        public const ushort Sport = 12;
        public const ushort Lap = 19;
        public const ushort Record = 20;
        public const ushort DeviceInfo = 23;
        public const ushort Schedule = 28;
        public const ushort CoursePoint = 32;
        public const ushort Software = 35;
        public const ushort FileCapabilities = 37;
        public const ushort MesgCapabilities = 38;
        public const ushort FieldCapabilities = 39;
        public const ushort FileCreator = 49;
        public const ushort DebugTagValue = 125;
        public const ushort SaveOffsets = 126;
        public const ushort WatchfaceSettings = 159;
        public const ushort FieldDescription = 206;
        public const ushort DeveloperDataId = 207;
        public const ushort TimeInZone = 216;
        public const ushort AadAccelFeatures = 289;
        public const ushort MenuGroup = 0xFF00;
        public const ushort MenuItem = 0xFF01;
        public const ushort SensorProfile = 0xFF02;
        public const ushort RoutingProfile = 0xFF03;
        public const ushort RunningDynamics = 0xFF04;
        public const ushort ScheduleResult = 0xFF05;
        public const ushort TrainingSettings = 0xFF06;
        public const ushort Debug = 0xFF07;
        public const ushort DebugState = 0xFF08;
        public const ushort DebugSampleInfo = 0xFF09;
        public const ushort DebugSample = 0xFF0A;
    }
}

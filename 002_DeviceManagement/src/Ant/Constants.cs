namespace DeviceManagement.Ant
{
    internal static class Constants
    {
        /// <summary>
        /// These are matched against the manufacturer id in device searches.
        /// </summary>
        public const ushort DorlerenManufacturerID = 1;
        public const ushort DorlerenBinaryManufacturerID = 2;

        /// <summary>
        /// The device type for Firmware
        /// </summary>
        public const byte AntFSFirmwareType = 0x01;

        /// <summary>
        /// Firmware that tracks fitness data
        /// </summary>
        public const byte AntFSFitDataType = 0x80;

        /// <summary>
        /// These are the result codes read from byte 6 of a command pipe response.
        /// </summary>
        public const byte CommandPipeResponseNoError = 0;
        public const byte CommandPipeResponseFailed = 1;
        public const byte CommandPipeResponseRejected = 2;
        public const byte CommandPipeResponseNotSupported = 3;
    }
}

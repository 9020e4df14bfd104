/*
 * Holds the CoreFoundation library path and the keys used for USB registry properties and disk
 * description lookups. The keys are created once as static CFString wrappers and live for the
 * whole process.
 */
namespace DeviceManagement.Mac
{
    internal static class Constants
    {
        public const string CoreFoundationLibrary = "CoreFoundation.framework/CoreFoundation";
        
        /// <summary>
        /// Every lookup shares these wrappers, so a caller that disposed one would break all later
        /// lookups that use that key.
        /// </summary>
        public static readonly CFString IdVendorKey = new OwnedCFString("idVendor");
        public static readonly CFString IdProductKey = new OwnedCFString("idProduct");
        public static readonly CFString SerialNumberKey = new OwnedCFString("USB Serial Number");
        public static readonly CFString VolumePathKey = new OwnedCFString("DAVolumePath");
        public static readonly CFString DeviceModelKey = new OwnedCFString("DADeviceModel");
        public static readonly CFString DevicePathKey = new OwnedCFString("DADevicePath");
        public static readonly CFString RemovableMediaKey = new OwnedCFString("DAMediaRemovable");
    }
}

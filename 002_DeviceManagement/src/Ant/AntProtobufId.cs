/*
 * Numeric identifiers for the Wi-Fi protobuf messages sent to ANT devices.
 */
namespace DeviceManagement.Ant
{
    internal enum AntProtobufId : uint
    {
        WifiOut = 1,
        WifiIn = 2,
        WifiValidation = 3
    }
}

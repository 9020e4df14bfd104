/*
 * Message reporting a device, an error type and a text message, all stored exactly as passed with
 * no checks.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Subscription {
    public class DeviceDetailsFailedMessage : IMessage {
        public IDeviceInfo DeviceInfo { get; }
        public ErrorType ErrorType { get; }
        public string Message { get; }

        public DeviceDetailsFailedMessage( IDeviceInfo deviceInfo, ErrorType errorType, string message )
        {
            DeviceInfo = deviceInfo;
            ErrorType = errorType;
            Message = message;
        }
    }
}

namespace Dorleren.Omt.Service.Subscription
{
    // A subscription message indicating sync is blocked due to active operation on the device.
    // Sync actions should not begin until consuming device is free to perform them.
    public class SyncProhibitedMessage : IMessage
    {
        /// <summary>
        /// UnitId names the busy device; the message carries no reason or duration.
        /// </summary>
        public uint UnitId { get; }

        public SyncProhibitedMessage(uint unitId)
        {
            UnitId = unitId;
        }
    }
}

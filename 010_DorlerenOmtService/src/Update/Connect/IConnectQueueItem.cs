namespace Dorleren.Omt.Service.Update.Connect
{
    /// <summary>
    /// Represents a ConnectQueue Message that is in the Omt.ConnectItem.ConnectQueueItem table.
    /// </summary>
    public interface IConnectQueueItem : IUpdate
    {
        /// <summary>
        /// Gets the MessageId which can be sent to connect as an update message id
        /// </summary>
        long MessageId { get; }

        /// <summary>
        /// Gets the dataType of the device this update is specifically intended for.
        /// </summary>
        ///
        /// <value>
        /// The type of the device data.
        /// </value>
        string DeviceDataType { get; }

        /// <summary>
        /// Gets the url of the message if it exists.  NOTE: if isUrlAbsolute is false then this is a relative path.
        /// In this case the right domain needs to be determined by OMT Update Service
        /// </summary>
        ///
        /// <value>
        /// The url of the message.
        /// </value>
        string MessageUrl { get; }

        /// <summary>
        /// Gets a value indicating whether this object is URL absolute.
        /// </summary>
        ///
        /// <value>
        /// true if this object is URL absolute, false if not.
        /// </value>
        bool IsUrlAbsolute { get; }

        /// <summary>
        /// Gets the size.
        /// </summary>
        ///
        /// <value>
        /// The size.
        /// </value>
        long Size { get; }

        /// <summary>
        /// Gets the iq application identifier.
        /// </summary>
        ///
        /// <value>
        /// The identifier of the iq application.
        /// </value>
        string IqAppId { get; }

        /// <summary>
        /// Gets the type of the message.
        /// </summary>
        ///
        /// <value>
        /// The type of the message.
        /// </value>
        string MessageType { get; }
    }
}

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Request to subscript to an <see cref="IDevice"/> when it is attached
    /// </summary>
    public class WhenSdAttachedRequest
    {
        /// <summary>
        /// Gets or sets the <see cref="IDevice"/> to subscribe to
        /// </summary>
        public IDevice Device { get; set; }
    }
}

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Request to save a data store json settings file to a <see cref="IDevice"/>
    /// </summary>
    public class SetDataStoreRequest
    {
        /// <summary>
        /// Gets or sets the device to read a data store from
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the data store id
        /// </summary>
        public string DataStoreId { get; set; }

        /// <summary>
        /// Gets or sets the data store
        /// </summary>
        public IDataStore DataStore { get; set; }
    }
}

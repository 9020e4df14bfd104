using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// Regionalized map content that can be appended to an existing map product.
    /// Multiple content packages can be downloaded and 'combined' to create a
    /// custom map product for your region/unit
    /// (e.g. CityXplorer Europe with vehicle addon pack).
    /// </summary>
    /// <remarks>
    /// Card aka map installation files still go through the normal BackupService
    /// installation routine.  The DeviceService will not manage the locale on
    /// the card.
    /// </remarks>
    public interface IAdditionalContent : IDownloadable
    {
        /// <summary>
        /// Gets the map content locale. This is a kludge to allow
        /// differentiation when a map has multiple arabic locales
        /// available.
        /// </summary>
        ///
        /// <value>
        /// The map locale.
        /// </value>
        string Locale { get; }

        /// <summary>
        /// Gets the part number.
        /// </summary>
        ///
        /// <value>
        /// The part number.
        /// </value>
        string PartNumber { get; }

        /// <summary>
        /// Gets a value indicating whether this object is reinstall only.
        /// </summary>
        ///
        /// <value>
        /// True if this object is reinstall only, false if not.
        /// </value>
        bool IsReinstallOnly { get; }
        /// <summary>
        /// ContentType is a plain string here, not GarageContentType. The set of allowed values is
        /// not fixed by this interface.
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// Creates a filename portion of the url from the devices data type that
        /// will match map update's filenames.
        /// </summary>
        /// <param name="device">The device we are looked at to get the data type.</param>
        /// <param name="forceUseUrlFilename">Whether or not we want to downlaod based on the
        /// url type or based on the device type specified.</param>
        string BuildFileName(IDevice device, bool forceUseUrlFilename = false);
    }
}

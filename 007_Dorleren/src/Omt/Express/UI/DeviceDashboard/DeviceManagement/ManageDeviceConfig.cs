namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    /// <summary>
    /// Provide different configuration levels to <see cref="ManageDeviceView"/>
    /// </summary>
    public class ManageDeviceConfig
    {
        /// <summary>
        /// Desired Tab to show
        /// </summary>
        public ManageTabs? TabToShow { get; set; }

        /// <summary>
        /// Indicator that associating a new new device (upgrade/replacement)
        /// </summary>
        public string NewPartNumber { get; set; }

        /// <summary>
        /// Part number of the device
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// Provide the <see cref="UnassociatedPurchaseViewModel"/> of the purchase being assemble during associate flow
        /// </summary>
        public UnassociatedPurchaseViewModel ProcessingPurchase { get; set; }
    }
}

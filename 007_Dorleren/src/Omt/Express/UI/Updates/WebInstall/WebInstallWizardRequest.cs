/*
 * Property bag describing a web install for one device: update group, activation URI, content
 * name, manifest details, DLC details, software updates and an optional product type.
 */
namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    public class WebInstallWizardRequest
    {
        public Dorleren.Omt.Express.Models.IClientDevice Device { get; set; }

        public Dorleren.Omt.Express.Models.UpdateGroup UpdateGroup { get; set; }

        public System.Uri MapActivationUri { get; set; }

        public System.String ContentName { get; set; }

        public Dorleren.Omt.Express.UI.Updates.Map.MapUpdateManifestDetails ManifestDetails { get; set; }

        public Dorleren.Omt.Service.Dlc.FirstPartyDlcDownloadDetails FirstPartyDlcDetails { get; set; }

        public System.Collections.Generic.IEnumerable<Dorleren.Omt.Service.Update.Software.ISoftwareUpdate> SoftwareUpdates { get; set; }

        /// <summary>
        /// Nullable, so a request can carry no product type at all.
        /// </summary>
        public Networking.Omt.Dto.ShopService.ProductType? ProductType { get; set; }

        /// <summary>
        /// Lets callers fill any subset of properties with an object initializer.
        /// </summary>
        public WebInstallWizardRequest()
        {
        }

        /// <summary>
        /// Sets only the first five properties; FirstPartyDlcDetails, SoftwareUpdates and
        /// ProductType stay null.
        /// </summary>
        public WebInstallWizardRequest(Dorleren.Omt.Express.Models.IClientDevice device, Dorleren.Omt.Express.Models.UpdateGroup updateGroup, System.Uri mapActivationUri, System.String contentName, Dorleren.Omt.Express.UI.Updates.Map.MapUpdateManifestDetails manifestDetails)
        {
            this.Device = device;
            this.UpdateGroup = updateGroup;
            this.MapActivationUri = mapActivationUri;
            this.ContentName = contentName;
            this.ManifestDetails = manifestDetails;
        }
    }
}

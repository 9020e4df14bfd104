using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates.WebInstall;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// What the update wizard installs on a device, and, for a web install, the screens it shows
    /// when the device lacks space or a step should be tried again.
    /// </summary>
    public class UpdateWizardRequest
    {
        private UpdateWizardRequest(IClientDevice device, UpdateGroup updateGroup, bool isWebInstall, Owned<WebInstallSpaceViewModel> noSpaceViewModel, MessageViewModel retryModal)
        {
            Device = device;
            UpdateGroup = updateGroup;
            IsWebInstall = isWebInstall;
            NoSpaceViewModel = noSpaceViewModel;
            RetryModal = retryModal;
        }

        public IClientDevice Device { get; }

        public UpdateGroup UpdateGroup { get; }

        public bool IsWebInstall { get; }

        public Owned<WebInstallSpaceViewModel> NoSpaceViewModel { get; }

        public MessageViewModel RetryModal { get; }

        /// <summary>Whether the map update changes the device's map region, to the part number in PartNumberOverride.</summary>
        public bool IsChangeRegion { get; set; }

        public string PartNumberOverride { get; set; }

        public static UpdateWizardRequest CreateMapUpdateWizardRequest(IClientDevice device, UpdateGroup updateGroup) =>
            new UpdateWizardRequest(device, updateGroup, false, null, null);

        public static UpdateWizardRequest CreateExternalMapUpdateWizardRequest(IClientDevice device, UpdateGroup updateGroup, Owned<WebInstallSpaceViewModel> noSpaceViewModel, MessageViewModel retryModal) =>
            new UpdateWizardRequest(device, updateGroup, true, noSpaceViewModel, retryModal);
    }
}

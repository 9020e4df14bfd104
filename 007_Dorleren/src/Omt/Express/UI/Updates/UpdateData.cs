using System.Collections.Generic;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Choices made and results gathered by the wizard steps as they run; each step completes with
    /// this object.
    /// </summary>
    public class UpdateData
    {
        public UpdateSoftwareStatus UpdateSoftwareStatus { get; set; }

        public string SelectedLocale { get; set; }
        public string SelectedPartNumber { get; set; }

        public bool IsInstallingToComputer { get; set; }

        public bool AllowSdInstall { get; set; }
        public bool IsSdLocked { get; set; }
        public bool IsSdOnlyOption { get; set; }

        public IEnumerable<Prerequisite> Prerequisites { get; set; }

        public OperationToken OperationToken { get; set; }

        /// <summary>
        /// This is used for golf updates is case the map requires a prerequisite update
        /// </summary>
        public Prerequisite SelectedPrerequisite { get; set; }

        /// <summary>
        /// Selected and rejected golf maps are separate lists, so a map left in neither was not yet
        /// decided.
        /// </summary>
        public List<IDeviceMapUpdate> SelectedGolfMaps { get; set; }

        public List<IDeviceMapUpdate> RejectedGolfMaps { get; set; }

        /// <summary>
        /// This is used for installs to your computer; it will decide which version of map data is used
        /// </summary>
        public string BaseCampPath { get; set; }

        public long TotalRequiredSpace { get; set; }
        public long TotalExpectedFreeSpace { get; set; }
    }
}

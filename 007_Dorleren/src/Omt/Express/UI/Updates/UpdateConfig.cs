/*
 * A mutable settings holder for one update run, with no behavior of its own. The route fields
 * place the current step group within a sequence that may span several maps. The config fields
 * carry the install options, prerequisites, tokens, pending updates, disk-space totals and the
 * name of the current wizard step, all read and written through public properties.
 */
using System.Collections.Generic;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Update;
using Networking.Omt.Dto.UniversalMaps;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class UpdateConfig
    {
        /// <summary>
        /// ////////////////// Route information
        /// </summary>
        public int CurrentStepGroup { get; set; }
        public int TotalStepGroups { get; set; }
        public bool IsMultipleMaps { get; set; }
        public bool IsFinalMap { get; set; }

        /// <summary>
        /// ////////////////// Config parameters
        /// </summary>
        public bool IsWebInstall { get; set; }
        public bool IsOnlyOption { get; set; }
        public bool IsSdLocked { get; set; }
        public string UpdateDisplayName { get; set; }
        /// <summary>
        /// None of these sequences has an initializer, so each stays null until a caller assigns
        /// it.
        /// </summary>
        public IEnumerable<Prerequisite> Prerequisites { get; set; }
        public IEnumerable<Service.Operation.OperationToken> Tokens { get; set; }
        public IEnumerable<IUpdate> Updates { get; set; }
        public IEnumerable<UniversalMap> UniversalMapUpdates { get; set; }
        
        public bool RestartRequired { get; set; }
        public bool SupportsComputerInstall { get; set; }
        public string BaseCampPath { get; set; }
        /// <summary>
        /// The byte-style totals are held as long, so values beyond the int range still fit.
        /// </summary>
        public long TotalRequiredSpace { get; set; }
        public long TotalExpectedFreeSpace { get; set; }
        public string PartNumber { get; set; }

        public UpdateGroup UnappliedUpdateGroup { get; set; }

        // Current execution configuration
        public string CurrentWizardStep { get; set; }
    }
}

/*
 * Collects the distinct region part numbers from the config's smaller-region prerequisites and
 * preselects the first one. It copies from the config whether a computer install is supported and
 * the starting folder path. The user can change the selected part number, the computer-install
 * choice and the path through bindable properties. Continue completes with all of these and the
 * prerequisites, and Cancel aborts the step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation.Map;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    /// <summary>
    /// Map update step for a map too large for the device: the user picks one of the smaller
    /// regions offered, and may also install the whole map to the computer into a folder. It
    /// completes with the chosen region's part number.
    /// </summary>
    public class RegionSelectionViewModel : Completable<UpdateData>
    {
        /// <summary>
        /// Starts as the first offered region, or null when none is offered.
        /// </summary>
        private string m_selectedPartNumber;
        private bool m_isInstallingToComputer;
        /// <summary>
        /// Seeded from the config and editable through BaseCampPath.
        /// </summary>
        private string m_baseCampPath;

        public RegionSelectionViewModel(UpdateConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // A null prerequisite list becomes empty, so the query below yields no regions rather
            // than throwing.
            Prerequisites = config.Prerequisites ?? Enumerable.Empty<Prerequisite>();
            // Each prerequisite can offer several regions and they are flattened into one list;
            // repeated part numbers are kept once, in first-seen order.
            Regions = Prerequisites.Where(p => p.PrerequisiteType == PrerequisiteType.SmallerRegion)
                .SelectMany(p => p.AvailableRegions)
                .Distinct()
                .ToList();
            // With no regions this is null, which keeps Continue disabled.
            m_selectedPartNumber = Regions.FirstOrDefault();
            SupportsComputerInstall = config.SupportsComputerInstall;
            m_baseCampPath = config.BaseCampPath;

            // The computer install is sent only when supported: a true IsInstallingToComputer on a
            // config without support completes with false. Continue can run only while a part
            // number is selected.
            ContinueCommand = new RelayCommand(
                () => OnCompleted(new UpdateData
                {
                    SelectedPartNumber = SelectedPartNumber,
                    IsInstallingToComputer = SupportsComputerInstall && IsInstallingToComputer,
                    BaseCampPath = BaseCampPath,
                    Prerequisites = Prerequisites
                }),
                () => !string.IsNullOrEmpty(SelectedPartNumber));
            CancelCommand = new RelayCommand(OnAborted);
        }

        public IEnumerable<Prerequisite> Prerequisites { get; }

        public IReadOnlyList<string> Regions { get; }

        /// <summary>
        /// Fixed at construction from the config; the view can't change it.
        /// </summary>
        public bool SupportsComputerInstall { get; }

        public string SelectedPartNumber
        {
            get => m_selectedPartNumber;
            set => Set(() => SelectedPartNumber, ref m_selectedPartNumber, value);
        }

        public bool IsInstallingToComputer
        {
            get => m_isInstallingToComputer;
            set => Set(() => IsInstallingToComputer, ref m_isInstallingToComputer, value);
        }

        public string BaseCampPath
        {
            get => m_baseCampPath;
            set => Set(() => BaseCampPath, ref m_baseCampPath, value);
        }

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }
    }
}

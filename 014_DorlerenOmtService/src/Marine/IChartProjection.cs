/*
 * Read-only view of a projected chart install. It exposes build sizes, capacity and free space of
 * the install and computer volumes, installation paths, overwritten critical files and checks on
 * the install path.
 */
namespace Dorleren.Omt.Service.Marine
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public interface IChartProjection
    {
        ReadOnlyDictionary<string, long> BuildSizes { get; }
        long PrebuiltSize { get; }
        long BuiltSize { get; }

        long? InstallVolumeCapacity { get; }
        long? InstallVolumeFreeSpace { get; }
        long? InstallVolumeExpectedFreeSpace { get; }

        long? ComputerVolumeCapacity { get; }
        long? ComputerVolumeFreeSpace { get; }
        /// <summary>
        /// Unlike the other volume figures, the computer's expected free space is a plain long and
        /// is never null.
        /// </summary>
        long ComputerVolumeExpectedFreeSpace { get; }

        IReadOnlyDictionary<string, string> InstallationPaths { get; }
        string UnlockInstallationPath { get; }
        string GmaInstallationPath { get; }

        IReadOnlyList<string> CriticalFilesOverwritten { get; }

        bool InstallationPathExists { get; }
        bool IsInstallationVolumeReadOnly { get; }
    }
}

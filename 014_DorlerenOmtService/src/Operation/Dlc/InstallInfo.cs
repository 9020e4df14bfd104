/*
 * Says whether DLC can be installed, using one nullable sequence. A null sequence means
 * installable with nothing required first. An empty sequence means it cannot be installed. A
 * non-empty sequence means it is installable once those prerequisites are met. The factory methods
 * build each state, since the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Dlc
{
    public class InstallInfo
    {
        /// <summary>
        /// Null gives true for IsInstallPossible and false for ArePrerequisitesRequired; empty
        /// gives false for both; non-empty gives true for both.
        /// </summary>
        public bool IsInstallPossible => Prerequisites == null || Prerequisites.Any();
        public bool ArePrerequisitesRequired => Prerequisites != null && Prerequisites.Any();

        public IEnumerable<Dorleren.Omt.Service.Operation.Map.Prerequisite> Prerequisites { get; }

        public static InstallInfo CanInstall()
        {
            return new InstallInfo(null);
        }

        public static InstallInfo CanNotInstall()
        {
            return new InstallInfo(Enumerable.Empty<Dorleren.Omt.Service.Operation.Map.Prerequisite>());
        }

        public static InstallInfo HasPrerequisite(Dorleren.Omt.Service.Operation.Map.Prerequisite prerequisite)
        {
            if (prerequisite == null)
            {
                throw new ArgumentNullException("prerequisite");
            }
            return new InstallInfo(new Dorleren.Omt.Service.Operation.Map.Prerequisite[] { prerequisite });
        }

        /// <summary>
        /// A null argument is accepted and gives the same state as CanInstall; only an empty
        /// sequence is rejected. The sequence is stored as given and enumerated again on each
        /// property read.
        /// </summary>
        public static InstallInfo HasPrerequisites(IEnumerable<Dorleren.Omt.Service.Operation.Map.Prerequisite> prerequisites)
        {
            if (prerequisites != null && !prerequisites.Any())
            {
                throw new ArgumentException("prerequisites must be non-empty");
            }

            return new InstallInfo(prerequisites);
        }

        private InstallInfo(IEnumerable<Dorleren.Omt.Service.Operation.Map.Prerequisite> prereqs)
        {
            Prerequisites = prereqs;
        }
    }
}

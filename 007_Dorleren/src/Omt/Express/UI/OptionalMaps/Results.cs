/*
 * Plain data holder for lists of update, install and remove option names, kept apart under the
 * Internal and Sd groupings, plus one flag per grouping that callers set themselves.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public class Results
    {
        public List<string> UpdateOptionsInternal { get; set; }

        public List<string> InstallOptionsInternal { get; set; }

        public List<string> RemoveOptionsInternal { get; set; }

        public List<string> UpdateOptionsSd { get; set; }

        public List<string> InstallOptionsSd { get; set; }

        public List<string> RemoveOptionsSd { get; set; }

        public bool AnyInternalOptions { get; set; }

        public bool AnySdOptions { get; set; }
    }
}

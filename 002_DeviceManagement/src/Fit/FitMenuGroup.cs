/*
 * Models a menu as a tree of groups, each holding child groups and setting fields whose
 * Applicability flags mark the configurations they belong to. HasApplicability searches the tree
 * for any matching field. GetMenu builds a pruned copy for one configuration, dropping fields
 * without the flags and groups left empty. The child lists are wrapped, not copied, so later
 * changes to the lists passed in show through.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DeviceManagement.Fit
{
    public class FitMenuGroup
    {
        public FitMenuGroup(int index, IList<FitMenuGroup> menuGroups, IList<FitMenuField> menuFields)
        {
            Index = index;

            ChildGroups = new ReadOnlyCollection<FitMenuGroup>(menuGroups);
            ChildFields = new ReadOnlyCollection<FitMenuField>(menuFields);
        }

        public int Index { get; }

        public IReadOnlyList<FitMenuGroup> ChildGroups { get; }

        public IReadOnlyList<FitMenuField> ChildFields { get; }

        /// <summary>
        /// True when any field in this group or any nested group has all the flags in
        /// applicability; an applicability of 0 matches every field.
        /// </summary>
        public bool HasApplicability(FitSettingApplicability applicability)
        {
            return ChildFields.Any(i => i.Applicability.HasFlag(applicability)) || ChildGroups.Any(i => i.HasApplicability(applicability));
        }

        /// <summary>
        /// Recurses depth-first. For example, with config A a field flagged A|B is kept and one
        /// flagged only B is dropped. A group left with nothing returns null, so the root itself
        /// can return null.
        /// </summary>
        public FitMenuGroup GetMenu(FitSettingApplicability config)
        {
            var subMenus = new List<FitMenuGroup>();
            foreach (var group in ChildGroups)
            {
                var menu = group.GetMenu(config);

                if (menu != null)
                    subMenus.Add(menu);
            }

            var subFields = new List<FitMenuField>();
            foreach (var field in ChildFields)
            {
                if (field.Applicability.HasFlag(config))
                    subFields.Add(field);
            }

            if (!subFields.Any() && !subMenus.Any())
                return null;

            // The pruned copy keeps the original Index.
            return new FitMenuGroup(Index, subMenus, subFields);
        }
    }
}

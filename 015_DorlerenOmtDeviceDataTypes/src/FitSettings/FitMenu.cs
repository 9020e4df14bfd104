/*
 * Models a settings menu as a tree of indexed groups, each holding child groups and setting fields
 * tagged with applicability flags. HasApplicability searches the tree for a matching field.
 * GetMenu returns a pruned copy that keeps only matching fields and drops empty groups, or null
 * when nothing matches.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    [DataContract]
    public class FitMenuField
    {
        [DataMember(Order = 0, Name = nameof(Type))]
        private readonly FitSettingType m_type;

        [DataMember(Order = 1, Name = nameof(Applicability))]
        private readonly FitSettingApplicability m_applicability;

        public FitSettingType Type => m_type;

        public FitSettingApplicability Applicability => m_applicability;

        public FitMenuField(FitSettingType type, FitSettingApplicability applicability)
        {
            m_type = type;
            m_applicability = applicability;
        }
    }

    [DataContract]
    public class FitMenuGroup
    {
        [DataMember(Order = 0, Name = nameof(Index))]
        private readonly int m_index;

        [DataMember(Order = 1, Name = nameof(ChildGroups))]
        private readonly IList<FitMenuGroup> m_childGroups;

        [DataMember(Order = 2, Name = nameof(ChildFields))]
        private readonly IList<FitMenuField> m_childFields;

        public int Index => m_index;

        /// <summary>
        /// Each access wraps the stored list in a new read-only view, so later changes to the list
        /// passed into the constructor show through.
        /// </summary>
        public IReadOnlyList<FitMenuGroup> ChildGroups =>
            new ReadOnlyCollection<FitMenuGroup>(m_childGroups);

        public IReadOnlyList<FitMenuField> ChildFields =>
            new ReadOnlyCollection<FitMenuField>(m_childFields);

        public FitMenuGroup(int index, IList<FitMenuGroup> menuGroups, IList<FitMenuField> menuFields)
        {
            m_index = index;
            // Null lists become empty, so HasApplicability and GetMenu can enumerate without null
            // checks.
            m_childGroups = menuGroups ?? new List<FitMenuGroup>();
            m_childFields = menuFields ?? new List<FitMenuField>();
        }

        /// <summary>
        /// Searches depth first and stops at the first hit. HasFlag needs every bit of the
        /// argument, so Config | Required matches only fields that carry both flags, and Unknown
        /// (0) matches any field.
        /// </summary>
        public bool HasApplicability(FitSettingApplicability applicability)
        {
            return
                ChildFields.Any(x => x.Applicability.HasFlag(applicability)) ||
                ChildGroups.Any(x => x.HasApplicability(applicability));
        }

        /// <summary>
        /// Rebuilds the subtree bottom up and keeps each group's index. Example: asked for Config,
        /// a group with one Config field and one InitialSetup field comes back with only the first,
        /// and a child group holding only InitialSetup fields is left out.
        /// </summary>
        public FitMenuGroup GetMenu(FitSettingApplicability config)
        {
            var childGroups = new List<FitMenuGroup>();
            foreach (var group in ChildGroups)
            {
                var menu = group.GetMenu(config);
                if (menu != null)
                    childGroups.Add(menu);
            }

            var childFields = new List<FitMenuField>();
            foreach (var field in ChildFields)
                if(field.Applicability.HasFlag(config))
                    childFields.Add(field);

            // Returning null lets the parent call drop this branch; the root result can be null as
            // well.
            if (!childFields.Any() && !childGroups.Any())
                return null;

            return new FitMenuGroup(m_index, childGroups, childFields);
        }
    }
}
